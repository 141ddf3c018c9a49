/*
 * Uses the same subscription scheme for formatters. GetFormattedText formats a value with a named
 * formatter type and a format string.
 */
using uDPI.Common;
using uDPI.Delegates;

namespace uDPI.Formatters
{
    public interface IFormatterManager : System.IDisposable
    {
        bool Initialize();

        string Subscribe(System.Collections.Generic.List<string> formatters);
        void SubscribeAll(OperationMode operationMode);
        void Unsubscribe(string subscriptionId);
        string GetFormattedText(string formatterType, object value, string formatString);

        event FormattersReadCompleteDelegate FormattersReadComplete;

        event FormatterValueChangedDelegate FormatterValueChanged;
    }
}
