/*
 * Turns a value into date text: the value's ToString output is parsed back as a DateTime and
 * rewritten with the caller's pattern. It falls back to the plain text when there is no pattern or
 * the text will not parse. The formatter keeps no state and asks for no extra reads.
 */
using System;
using System.Collections.Generic;
using uDPI.DataTypes;
using uDPI.Device;
using uDPI.Common;
using uDPI.Log;

namespace uDPI.Formatters
{
    public class DateFormatter : FormatterBase
    {
        #region PUBLIC METHODS
        public DateFormatter(IDeviceBase device, FormatterDefinition definition, ILogger logger)
            : base(device, definition, logger)
        {
        }

        /// <summary>
        /// Get Formatter Items List
        /// </summary>
        /// <returns></returns>
        public override DpiList<ReadSpecifier> GetFormatterItems()
        {
            // Null tells the caller this formatter needs no other variables read before
            // formatting.
            return null;
        }

        /// <summary>
        /// Update Values
        /// </summary>
        /// <param name="readResults"></param>
        public override void UpdateValues(DpiList<ReadResult> readResults)
        {
            //We dont maintain any internal state
            return;
        }

        /// <summary>
        /// Format Each type
        /// </summary>
        /// <param name="value"></param>
        /// <param name="formatString"></param>
        /// <returns></returns>
        public override string Format(object value, string formatString)
        {
            String returnValue = String.Empty;
            if (value == null)
            {
                _Log?.Error("DateFormatter::Format: Failed to format.value is Null", LogType.Application);
                return returnValue;
            }

            // From here on every early return hands back this unformatted text rather than an
            // empty string; only a null value yields empty.
            returnValue = value.ToString();
            if (String.IsNullOrEmpty(formatString))
            {
                _Log?.Debug("DateFormatter::Format: Failed to format. FormatString is Empty, Returning a String without Formatting", LogType.Application);
                return returnValue;
            }

            DateTime dateTime;
            // TryParse reads the text with the current culture, so a DateTime value round-trips
            // through its own ToString and parses back, while text in another layout fails and is
            // returned as is.
            bool success = DateTime.TryParse(returnValue, out dateTime);
            if (success)
            {
                returnValue = dateTime.ToString(formatString);
            }
            else
            {
                _Log?.Error(String.Format("DateFormatter::Format: Failed to format. Value {0} is not able to convert to DateTime type", returnValue), LogType.Application);
                return returnValue;
            }

            return returnValue;

        }
        #endregion PUBLIC METHODS

    }
}
