/*
 * Formats a raw retry-time count from a device by scaling it into a decimal string; it reads no
 * device items of its own, so GetFormatterItems returns null and UpdateValues ignores results.
 */
namespace uDPI.Formatters
{
    #region Using directives.

    using System;

    using uDPI.Device;
    using uDPI.Log;
    using uDPI.Common;
    using uDPI.DataTypes;
    using uDPI.Util;

    #endregion

    public class RetryTimeFormatter : FormatterBase
    {
        public RetryTimeFormatter(IDeviceBase device, FormatterDefinition definition, ILogger logger)
            : base(device, definition, logger)
        {
        }

        public override DpiList<ReadSpecifier> GetFormatterItems()
        {
            return null;
        }

        public override void UpdateValues(DpiList<ReadResult> readResults)
        {
            return;
        }

        public override string Format(object value, string formatString)
        {
            string strRetryTime = string.Empty;

            if (value == null)
            {
                _Log?.Error("RetryTimeFormatter::Format: Failed to format.value is Null", LogType.Application);
                return strRetryTime;
            }

            // Each failure after the null check returns this unscaled text, so callers still get a
            // displayable value.
            strRetryTime = value.ToString();

            // An empty format string returns the raw text; the format string's content is not used
            // beyond this check.
            if (string.IsNullOrEmpty(formatString))
            {
                _Log?.Debug("RetryTimeFormatter::Format: Failed to format.FormatString is Empty, Returning a String without Formatting", LogType.Application);
                return strRetryTime;
            }

            int rawRetryTime = -1;
            if (!Int32.TryParse(strRetryTime, out rawRetryTime))
            {
                _Log?.Error(string.Format("RetryTimeFormatter::Format: Failed to format. Value {0} is not able to convert to integer type", strRetryTime), LogType.Application);
                return strRetryTime;
            }

            // Each raw unit is multiplied by 0.00003125, so 32000 scales to about 1 and 64000 to
            // about 2; ToString follows the current culture's decimal separator.
            double retryTime = rawRetryTime * 0.00003125;
            strRetryTime = retryTime.ToString();
            return strRetryTime;
        }
    }
}
