/*
 * Formats numeric values for display and maps type-name strings to the DataType enum. FormatFloat
 * first parses the value as a double and applies the caller's format string. If that path is not
 * taken, it parses the value as a float and uses a fixed five-decimal format. Otherwise it returns
 * the value's own text. Any exception is logged through the logger passed in, and the raw text is
 * returned. GetDataType is a plain lookup from several spelled type names to one DataType value.
 */
using System;
using uDPI.Log;
using Microsoft.Practices.Unity;
using System.Windows;
using uDPI.DataTypes;

namespace uDPI.Util
{
    public static class DPIUtility
    {
        /// <summary>
        /// Thread-static, so the logger set at the start of each FormatFloat call is the one its
        /// catch block uses on that same thread, even while other threads call in with other
        /// loggers.
        /// </summary>
        [ThreadStatic]
        private static ILogger _Log = null;
        
        public static string FormatFloat(object value, string formatString, ILogger logger)
        {
            _Log = logger;
            try
            {
                if (value != null && !string.IsNullOrEmpty(formatString.ToString()))
                {

                    string formatResult = string.Empty;
                    double doubleValue;
                    bool isDouble = double.TryParse(value.ToString(), out doubleValue);                    
                    if (isDouble)
                    {
                        // Values whose default text is in exponent form take a separate path.
                        // Example with format "0.00000": 5E-05 lies in the 0.00001 to 0.00009 band
                        // and prints "0.00005", while 1E-07 lies outside it and prints
                        // "1.000000000e-007" through "e9".
                        bool isScientific = doubleValue.ToString().Contains("e") || doubleValue.ToString().Contains("E");
                        if (isScientific)
                        {
                            if (doubleValue >= 0.00001f && doubleValue <= 0.00009f)
                            {
                                formatResult = string.Format("{0:" + formatString + "}", Math.Round(doubleValue, 5));
                            }
                            else
                            {
                                formatResult = doubleValue.ToString("e9");
                            }
                        }
                        else
                        {
                            // Ordinary values are rounded to five decimals before the caller's
                            // format applies, so "3.14159265" with format "0.00" becomes 3.14159
                            // and then "3.14".
                            formatResult = string.Format("{0:" + formatString + "}", Math.Round(doubleValue, 5));
                        }
                        return formatResult;
                    }
                }

                // Reached when the format string is empty or the text did not parse as a double.
                // This path uses "0.00000" instead of the caller's format string, or "e9" for
                // exponent-form values outside the small band.
                if (value != null)
                {
                    float floatValue;
                    bool isFloat = float.TryParse(value.ToString(), out floatValue);
                    if (isFloat)
                    {
                        bool isScientific = floatValue.ToString().Contains("e") || floatValue.ToString().Contains("E");
                        if (isScientific)
                        {
                            if (floatValue >= 0.00001 && floatValue <= 0.00009)
                            {
                                return string.Format("{0:0.00000}", Math.Round(Convert.ToDouble(floatValue), 5));
                            }
                            else
                            {
                                return floatValue.ToString("e9");
                            }
                        }
                        return string.Format("{0:0.00000}", Math.Round(Convert.ToDouble(value), 5));
                    }
                    else
                    {
                        return value.ToString();
                    }
                    
                }
                else
                {
                    return null;
                }
            }
            catch (Exception ex)
            {
                _Log?.Exception("Error while formatting text", ex, LogType.Application);
                if (value != null)
                {
                    return value.ToString();
                }
                else return null;
            }
        }

        /// <summary>
        /// Case-sensitive lookup where several spellings share one result; for example, "Int24" and
        /// "Int64" both give DataType.Int. Any unlisted text, or null, gives DataType.NotDefined.
        /// </summary>
        public static DataType GetDataType(string dataType)
        {
            switch (dataType)
            {
                case "Bool":
                case "Bit":
                    return DataType.Bool;
                case "Byte":
                    return DataType.Byte;
                case "TimeDifference":
                case "TimeValue":
                case "Date":
                case "Time":
                    return DataType.Time;
                case "Double":
                    return DataType.Double;
                case "Float":
                    return DataType.Float;
                case "Int8":
                case "Int16":
                case "Int24":
                case "Int32":
                case "Int64":
                    return DataType.Int;
                case "UInt8":
                case "UInt16":
                case "UInt24":
                case "UInt32":
                case "UInt64":
                    return DataType.UnsignedInt;
                case "String":
                case "Packed":
                case "HexDecimal":
                    return DataType.String;
            }

            return DataType.NotDefined;
        }
    }
}
