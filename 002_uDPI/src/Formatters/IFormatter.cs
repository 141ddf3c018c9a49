using System;
using uDPI.Delegates;
using uDPI.DataTypes;
namespace uDPI.Formatters
{
    public interface IFormatter :IDisposable
    {
        string Name { get; }

        // Get the Device items..
        DpiList<ReadSpecifier> GetFormatterItems();

        // Update the value of the formatter when the result is posted.
        void UpdateValues(DpiList<ReadResult> readResults);

        // Format the output //
        string Format(object value, string displayFormat);

        event FormatterValueChangedDelegate FormatterValueChanged;
    }
}
