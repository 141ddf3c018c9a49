/*
 * Holds a value together with its declared DataType. GetDataValue parses text with the invariant
 * culture, so "1.5" reads the same on every machine locale. It gives null instead of throwing on
 * bad or out-of-range text.
 */
using System;
using System.Globalization;

namespace uDPI.DataTypes.DataValues
{
    /// <summary>
    /// A typed item value. GetDataValue parses configuration or device text into the type the
    /// item declares, and gives null when the text does not parse.
    /// </summary>
    public class DataValue
    {
        public DataValue(DataType dataType, object value)
        {
            DataType = dataType;
            Value = value;
        }

        public DataType DataType { get; private set; }

        public object Value { get; private set; }

        public static DataValue GetDataValue(DataType dataType, string text)
        {
            if (text == null)
            {
                return null;
            }
            // The invariant culture fixes the decimal separator and number format, whatever the
            // thread's culture is.
            CultureInfo invariant = CultureInfo.InvariantCulture;
            try
            {
                switch (dataType)
                {
                    case DataType.Bool:
                        // bool.Parse ignores case and surrounding spaces, so "True" and "false"
                        // parse, while "1" throws FormatException and yields null.
                        return new DataValue(dataType, bool.Parse(text));
                    case DataType.Byte:
                        // Out-of-range text such as "256" throws OverflowException here, which
                        // gives null.
                        return new DataValue(dataType, byte.Parse(text, NumberStyles.Integer, invariant));
                    case DataType.Time:
                        return new DataValue(dataType, DateTime.Parse(text, invariant));
                    case DataType.Double:
                        return new DataValue(dataType, double.Parse(text, NumberStyles.Float, invariant));
                    case DataType.Float:
                        return new DataValue(dataType, float.Parse(text, NumberStyles.Float, invariant));
                    case DataType.Int:
                        // Int is held as a long and UnsignedInt as a ulong, so any value of those
                        // widths fits.
                        return new DataValue(dataType, long.Parse(text, NumberStyles.Integer, invariant));
                    case DataType.UnsignedInt:
                        return new DataValue(dataType, ulong.Parse(text, NumberStyles.Integer, invariant));
                    default:
                        // NotDefined and String keep the text as it is.
                        return new DataValue(dataType, text);
                }
            }
            catch (FormatException)
            {
                return null;
            }
            catch (OverflowException)
            {
                return null;
            }
        }

        public override string ToString()
        {
            // Formats with the invariant culture, so a double 1.5 becomes "1.5".
            return Convert.ToString(Value, CultureInfo.InvariantCulture);
        }
    }
}
