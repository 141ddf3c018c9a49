using System;
using System.Collections.Generic;
using uDPI.DataTypes;
using uDPI.Device;
using uDPI.Common;
using uDPI.Log;

namespace uDPI.Formatters
{
    public class HexaFormatter : FormatterBase
    {
        #region PUBLIC METHODS
        public HexaFormatter(IDeviceBase device, FormatterDefinition definition, ILogger logger)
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
                _Log?.Error("HexaFormatter::Format: Failed to format.value is Null", LogType.Application);
                return returnValue;
            }
            // The X specifier works on integer types alone, so a numeric string or a floating
            // value is turned into a whole number first.
            long number;
            if ((value is float) || (value is double) || (value is decimal))
            {
                value = Convert.ToInt64(value);
            }
            else if ((value is string) && Int64.TryParse((string)value, out number))
            {
                value = number;
            }
            returnValue = String.Format("0x{0:X}", value);
            return returnValue;
        }
        #endregion PUBLIC METHODS
    }
}
