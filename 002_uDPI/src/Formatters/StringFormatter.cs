/*
 * Formats any value as its ToString text, logging and returning an empty string for null; it reads
 * no device items, so GetFormatterItems returns null and UpdateValues does nothing.
 */
namespace uDPI.Formatters
{
    #region Using directives.


    using uDPI.Device;
    using uDPI.Log;
    using uDPI.Common;
    using uDPI.DataTypes;

    #endregion

    public class StringFormatter : FormatterBase
    {
        public StringFormatter(IDeviceBase device, FormatterDefinition definition, ILogger logger)
            : base(device, definition, logger)
        {
        }

        public override DpiList<ReadSpecifier> GetFormatterItems()
        {
            return null;
        }

        public override void UpdateValues(DpiList<ReadResult> readResults)
        {
        }

        /// <summary>
        /// formatString is ignored, so the text is returned without scaling or any other change.
        /// </summary>
        public override string Format(object value, string formatString)
        {
            if (value == null)
            {
                _Log?.Error("StringFormatter::Format: Failed to format.value is Null", LogType.Application);
                return string.Empty;
            }

            return value.ToString();
        }
    }
}
