/*
 * Formats a value as a 32-bit integer with the caller's numeric pattern, e.g. 42 with "D4" gives
 * 0042. Text that does not parse as an int comes back unformatted. The formatter keeps no state
 * and asks for no extra reads.
 */
using System;
using System.Collections.Generic;
using uDPI.DataTypes;
using uDPI.Device;
using uDPI.Common;
using uDPI.Log;

namespace uDPI.Formatters
{
    public class IntFormatter : FormatterBase
    {

        #region PUBLIC METHODS
        public IntFormatter(IDeviceBase device, FormatterDefinition definition, ILogger logger)
            : base(device, definition, logger)
        {
        }

        /// <summary>
        /// Get Formatter Items List
        /// </summary>
        /// <returns></returns>
        public override DpiList<ReadSpecifier> GetFormatterItems()
        {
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
                _Log?.Error("IntFormatter::Format: Failed to format.value is Null", LogType.Application);
                return returnValue;
            }
            returnValue = value.ToString();
            if (String.IsNullOrEmpty(formatString))
            {
                // With no pattern this is the same as the value's own ToString text.
                returnValue = String.Format("{0}", value);
                _Log?.Debug("IntFormatter::Format: Failed to format.FormatString is Empty, Returning a String without Formatting", LogType.Application);
                return returnValue;
            }

            int intValue = -1;
            // Parsing goes through the value's text, so 42.5, or 3000000000, which is past the int
            // range, fails and is returned as plain text.
            if (!Int32.TryParse(value.ToString(), out intValue))
            {
                _Log?.Error(String.Format("IntFormatter::Format: Failed to format. Value {0} is not able to convert to integer type", value.ToString()), LogType.Application);
                return value.ToString();
            }

            // The pattern is spliced into a composite format item, so any int format such as "N0"
            // or "X" works.
            returnValue = String.Format("{0:" + formatString + "}", intValue);
            return returnValue;
        }
        #endregion PUBLIC METHODS
    }
}
