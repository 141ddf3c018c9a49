/*
 * Formats a value as a floating-point number, choosing between exponent notation and the caller's
 * pattern by the size of the number. The public Format converts the value to double and takes its
 * round-trip text. It then rounds to five decimals and applies the pattern, except that values
 * printing in exponent form outside a narrow small band, and values whose integer part runs to 12
 * to 15 characters, are put in exponent form instead. A private double overload truncates to the
 * pattern's own decimal count, using GetPrecision and Truncate. The formatter keeps no state and
 * requests no extra reads.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using uDPI.DataTypes;
using uDPI.Device;
using uDPI.Common;
using uDPI.Log;

namespace uDPI.Formatters
{
    public class FloatFormatter : FormatterBase
    {
        
        #region PUBLIC METHODS
        public FloatFormatter(IDeviceBase device, FormatterDefinition definition, ILogger logger)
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
            int count = 0;
            Double result = 0;
            // A value whose text is empty is treated like null.
            if (value == null || String.IsNullOrEmpty(value.ToString()))
            {
                _Log?.Error("FloatFormatter::Format: Failed to format.value is Null", LogType.Application);
                return returnValue;
            }            

            returnValue = Convert.ToDouble(value).ToString("R");
            if (string.IsNullOrEmpty(returnValue))
            {
                _Log?.Debug("FloatFormatter::Format: Failed to format. Formatted Value is empty, Returning a String without Formatting", LogType.Application);
                return returnValue;
            }
            if (String.IsNullOrEmpty(formatString))
            {
                _Log?.Debug("FloatFormatter::Format: Failed to format. FormatString is Empty, Returning a String without Formatting", LogType.Application);
                return returnValue;
            }

            if (!Double.TryParse(returnValue, out result))
            {
                _Log?.Error(String.Format("FloatFormatter::Format: Failed to format. Value {0} is not able to convert to double type"
                    , returnValue), LogType.Application);                
                return returnValue;
            }

            // count is the number of characters before the point in invariant text, including a
            // leading minus sign: 123456789012 gives 12, and so does -12345678901.
            String[] splitvalue = result.ToString(CultureInfo.InvariantCulture).Split('.');
            count = splitvalue[0].Count();

            // Double's default text switches to exponent form for very small or very large
            // magnitudes. Positive values inside the fixed bounds still use the pattern, e.g.
            // 5E-05 with "0.00000" gives 0.00005, while 1.5E-07 comes out as 1.50000e-007.
            if (result.ToString().ToLower().Contains("e")) //checking number is in exponent value or not
            {
                if ((result >= 9.999999747378752e-06) && (result <= 9.000000136438757e-05))
                {
                    returnValue = string.Format("{0:" + formatString + "}", Math.Round(result, 5));
                }
                else
                {
                    returnValue = result.ToString("e5");
                }
            }
            else if ((!result.ToString().ToLower().Contains("e")) && (count > 11) && (count < 16))
            {//Converting the number of length 12 to 15 to the notation format 
                // For example 123456789012 becomes 1.23457e+011; integer parts of 16 digits or
                // more already print in exponent form and take the branch above.
                returnValue = result.ToString("e5");
            }
            else
            {
                // Everything else is rounded to five places before the pattern applies, so a
                // pattern with more decimals shows zeros past the fifth, e.g. 1.23456789 with
                // "0.0000000" gives 1.2345700.
                returnValue = string.Format("{0:" + formatString + "}", Math.Round(result, 5));
            }
            return returnValue;
        }
        #endregion PUBLIC METHODS

        #region PRIVATE METHODS
        /// <summary>
        /// Unlike the public overload, this cuts the value down to the pattern's decimal count
        /// instead of rounding, e.g. 2.5678 with "0.00" gives 2.56.
        /// </summary>
        private string Format(double value, string formatString)
        {
            String returnValue = value.ToString();
            if (String.IsNullOrEmpty(formatString))
            {
                _Log?.Error("FloatFormatter::Format: Failed to format. FormatString is Empty, Returning a String without Formatting", LogType.Application);
                return returnValue;
            }
            
            int precision = GetPrecision(formatString);
            if (precision == -1)
            {
                _Log?.Error("FloatFormatter::Format: Failed to get Precision. Precision value is not valid", LogType.Application);
                return returnValue;
            }

            double truncatedValue = Truncate(value, precision);
            if (truncatedValue < 0)
            {
                _Log?.Error("FloatFormatter::Format: Failed to truncate value and precision. Truncated Value is not valid", LogType.Application);
                return returnValue;
            }

            returnValue = String.Format("{0:" + formatString + "}", truncatedValue);
            if (String.IsNullOrEmpty(returnValue))
            {
                _Log?.Error("FloatFormatter::Format: Failed to format.Returning a String without Formatting", LogType.Application);
                return returnValue;
            }

            return returnValue;
        } 

        /// <summary>
        /// Counts the characters after the first point of the trimmed pattern: "0.000" gives 3,
        /// "#,##0.00" gives 2, and a pattern without a point gives 0.
        /// </summary>
        private int GetPrecision(string formatString)
        {
            int precision = 0;
            if (String.IsNullOrEmpty(formatString))
            {
                _Log?.Debug(String.Format("FloatFormatter::GetPrecision: Failed to get Precision for {0}, Format String is null or Empty", formatString), LogType.Application);
                return precision;
            }

            if (!formatString.Contains('.'))
            {
                _Log?.Error(String.Format("FloatFormatter::GetPrecision: Failed to get Precision for {0}, Returning Zero", formatString), LogType.Application);
                return precision;
            }

            formatString = formatString.Trim();
            int index = formatString.IndexOf('.');
            formatString = formatString.Substring(index + 1, (formatString.Length - (index + 1)));
            precision = formatString.Length;

            return precision;
        }

        /// <summary>
        /// Multiplies by 10 to the power of the precision, drops the fraction and divides back:
        /// 2.5678 at precision 2 becomes 256.78, then 256, then 2.56. Negative values return 0.
        /// </summary>
        private double Truncate(double value, int precision)
        {
            if (value < 0 || precision == -1)
            {
                _Log?.Error("FloatFormatter::Format: Failed to truncate value and precision. truncated Value and precision is not valid", LogType.Application);
                return 0;    
            }

            double truncatedValue = value;
            double divisorValue = Math.Pow(10, precision);
            truncatedValue = Math.Truncate(value * (divisorValue)) / divisorValue;
            
            return truncatedValue;
        }

        #endregion PRIVATE METHODS        
    }
}
