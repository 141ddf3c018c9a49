using System;
using System.Collections.Generic;
using uDPI.DataTypes;
using uDPI.Device;
using uDPI.Common;
using uDPI.Log;

namespace uDPI.Formatters
{
    public class GenericFormatter : FormatterBase
    {
        #region PUBLIC METHODS
        public GenericFormatter(IDeviceBase device, FormatterDefinition definition, ILogger logger)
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
                _Log?.Error("GenericFormatter::Format: Failed to format.value is Null", LogType.Application);
                return returnValue;
            }
            returnValue = value.ToString();
            return returnValue;
        }
        #endregion PUBLIC METHODS
    }
}
