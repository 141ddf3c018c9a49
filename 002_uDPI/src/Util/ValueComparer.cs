/*
 * Compares and range-checks values according to a type-name string given at construction. Comapre
 * orders two values in reverse. Float and Double text is parsed and compared numerically. Other
 * types go through ConvertTo and a culture-aware System.Collections.Comparer with the arguments
 * swapped. The static IsValueWithInRange and ConvertTo<T> work independently of any instance,
 * converting bounds with Convert.ChangeType.
 */
using System;
using System.Collections;
using System.Linq;
using System.Linq.Expressions;
using uDPI.Log;

namespace uDPI.Util
{
    public class ValueComparer
    {
        protected ILogger _Log = null;
        /// <summary>
        /// Matched case-sensitively against names such as "Float" or "Int32". Any name not listed
        /// in ConvertTo makes values compare as text.
        /// </summary>
        string _DataType = string.Empty;       

        public ValueComparer(string dataType, ILogger logger)
        {
            _Log = logger;
            _DataType = dataType;
        }

        /// <summary>
        /// Turns a value into a typed object the comparer can order. Numbers and bytes are parsed
        /// from the value's text, and Double and Float are also rounded to five decimals. A failed
        /// parse logs at Info level and returns null. Every case except the default needs a
        /// non-null value.
        /// </summary>
        private object ConvertTo(object value)
        {
            object parsedValue = null;
            switch (_DataType)
            {
                case "Double":
                    double result;
                    if (double.TryParse(value.ToString(), out result))
                    {
                        parsedValue = Math.Round(result, 5);
                    }
                    else _Log.Info(string.Format("ValueComparer:: ConvertTo :Failed to convert value from {0} to Byte type", value),
                        LogType.Application);
                    break;
                case "Float":
                    float fResult;
                    if (float.TryParse(value.ToString(), out fResult))
                    {
                        parsedValue = Math.Round(Convert.ToDouble(fResult), 5);
                    }
                    else _Log.Info(string.Format("ValueComparer:: ConvertTo :Failed to convert value from {0} to Byte type", value),
                        LogType.Application);
                    break;
                case "Byte":
                    byte byteValue = 0;
                    if (byte.TryParse(value.ToString(), out byteValue))
                    {
                        parsedValue = byteValue;
                    }
                    else _Log.Info(string.Format("ValueComparer:: ConvertTo :Failed to convert value from {0} to Byte type", value),
                        LogType.Application);
                    break;
                // Every unsigned width up to UInt32 parses as uint, and every signed width up to
                // Int32 parses as int. Int64 and UInt64 have no case here and fall to the text
                // comparison.
                case "UInt8":
                case "UInt16":
                case "UInt24":
                case "UInt32":
                    uint uIntValue;
                    if (uint.TryParse(value.ToString(), out uIntValue))
                    {
                        parsedValue = uIntValue;
                    }
                    else _Log.Info(string.Format("ValueComparer:: ConvertTo :Failed to convert value from {0} to Byte type", value),
                        LogType.Application);
                    break;
                case "Int8":
                case "Int16":
                case "Int24":
                case "Int32":
                    int intValue;
                    if (int.TryParse(value.ToString(), out intValue))
                    {
                        parsedValue = intValue;
                    }
                    else _Log.Info(string.Format("ValueComparer:: ConvertTo :Failed to convert value from {0} to Byte type", value),
                        LogType.Application);
                    break;
                case "Bool":
                    bool boolValue = false;
                    // "1" and "0" are read as true and false before bool.TryParse, which accepts
                    // "True" or "false" in any letter case.
                    if (value.ToString() == "1" || value.ToString() == "0")
                    {
                        parsedValue = (value.ToString() == "1" ? true : false);
                    }
                    else
                    {
                        if (bool.TryParse(value.ToString(), out boolValue))
                        {
                            parsedValue = boolValue;
                        }
                        else _Log.Info(string.Format("ValueComparer:: ConvertTo :Failed to convert value from {0} to Byte type", value),
                            LogType.Application);
                    }
                    break;
                default:
                    parsedValue = value == null ? string.Empty : value.ToString();
                    break;
            }            
            return parsedValue;
        }
        /// <summary>
        /// Returns 0 when both values are null, 1 when only lValue is null and -1 when only rValue
        /// is null. Combined with the reversed sign below, a sort using this method puts larger
        /// values first and nulls last.
        /// </summary>
        public int Comapre(object lValue, object rValue)
        {           
            if ((rValue == null && lValue == null))
                return 0;
            else if ((rValue != null && lValue == null))
                return 1;
            else if ((lValue != null && rValue == null))
                return -1;
            else
            {
                if (_DataType == "Float")
                {
                    float key, selected;
                    // If either value fails to parse, the result is 1 and the failure is logged at
                    // Info level.
                    if (!float.TryParse(lValue.ToString(), out key) || !float.TryParse(rValue.ToString(), out selected))
                    {
                        _Log.Info(string.Format("ValueComparer:: Compare :Failed to convert value to Byte type"),
                            LogType.Application);
                        return 1;
                    }
                    // float.Epsilon is the smallest positive float, so only equal values give 0.
                    // Otherwise a larger lValue gives -1; for example, Comapre("5", "3") returns
                    // -1.
                    return Math.Abs(key - selected) < float.Epsilon ? 0 : (key > selected ? -1 : 1);
                }
                else if (_DataType == "Double")
                {
                    double key, selected;
                    if (!double.TryParse(lValue.ToString(), out key) || !double.TryParse(rValue.ToString(), out selected))
                    {
                        _Log.Info(string.Format("ValueComparer:: Compare :Failed to convert value to Byte type"),
                            LogType.Application);
                        return 1;
                    }
                    return Math.Abs(key - selected) < double.Epsilon ? 0 : (key > selected ? -1 : 1);
                }
                else
                {
                    // The arguments are passed as (rValue, lValue) to keep the reversed order, and
                    // the result can be any int, not only -1, 0 or 1. A failed conversion gives
                    // null, which Comparer treats as smaller than any value. Strings follow the
                    // current culture's rules, so for Int64 the texts "10" and "9" compare with
                    // "9" after "10".
                    var comparer = new System.Collections.Comparer(System.Globalization.CultureInfo.CurrentCulture);
                    return comparer.Compare(ConvertTo(rValue), ConvertTo(lValue));                                 
                }
            }
        }

       
        /// <summary>
        /// Bounds are inclusive, and a null bound leaves that side open. The exception is when both
        /// bounds are null: the first branch then converts the null lower bound to 0, so the value
        /// must be at least 0. Example: value 5 gives true for bounds 1 and 10, and false for
        /// bounds null and 3. A null value throws, as do bounds that Convert.ChangeType cannot
        /// convert to T.
        /// </summary>
        public static bool IsValueWithInRange<T>(T value, object lowerRange, object upperRange) where T : IConvertible, IComparable
        {
            if (value != null)
            {
                if (upperRange == null)
                {
                    var lValue = ConvertTo<T>(lowerRange);
                    if (value.CompareTo(lValue) < 0)
                        return false;
                }
                else if (lowerRange == null)
                {
                    var uValue = ConvertTo<T>(upperRange);
                    if (value.CompareTo(uValue) > 0)
                        return false;
                }
                else
                {
                    if (lowerRange != null && upperRange != null)
                    {
                        var lValue = ConvertTo<T>(lowerRange);
                        var uValue = ConvertTo<T>(upperRange);
                        if (value.CompareTo(lValue) < 0 || value.CompareTo(uValue) > 0)
                        {
                            return false;
                        }
                    }                   
                }
                return true;
            }
            else throw new Exception();           
        }

        /// <summary>
        /// A null source converts the integer 0 instead, so this gives 0 when T is int, false when
        /// T is bool and "0" when T is string.
        /// </summary>
        public static T ConvertTo<T>(object sourceValue) where T : IConvertible
        {
            if (sourceValue != null)
                return (T)System.Convert.ChangeType(sourceValue, typeof(T));
            else
                return (T)System.Convert.ChangeType(0, typeof(T));
        }
    }
}
