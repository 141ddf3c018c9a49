/*
 * Keeps string settings such as connection options as key/value pairs and converts them to and
 * from text. Split parses "key=value;" text into a new instance, and ToString writes it back in
 * the same form, so the two round-trip as long as no key holds '=' and nothing holds ';'. Typed
 * getters read single entries and fall back to a value instead of throwing, while GetValueAsString
 * without a default throws on a missing key. Static helpers turn bracketed, comma-separated lists
 * and dash ranges into integer or string lists, and ToActivityLogString renders known connection
 * keys as readable lines for logging.
 */
namespace uDPI.Common
{
    using System;
    using System.Text;
    using System.Collections;
    using System.Collections.Generic;    
    using System.Linq;
    using uDPI.Util;

    /// <summary>
    /// class for dynamically adding new named properties 
    /// </summary>
    [Serializable]
    public class NamedProperties : SerializableDictionary<string, string>, IDisposable
    {

        /// <summary>
        /// Initializes a new instance of the <see cref="NamedProperties"/> class by 
        /// initializing a new NamedProperties from the Dictionary passed. 
        /// This can be used for deep clone operation. 
        /// </summary>
        /// <param name="dictionary">The dictionary.</param>
        public NamedProperties(IDictionary<string, string> dictionary)
            : base(dictionary)
        {
            
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="NamedProperties"/> class.
        /// </summary>
        public NamedProperties()
        {
        }

        /// <summary>
        /// Splits the string and converts it into a NamedProperties object.
        /// </summary>
        /// <param name="connectionString">The connection string.</param>
        /// <returns>parsed NamedProperties object</returns>
        public static NamedProperties Split(string connectionString)
        {
            Guard.ArgumentNotNullOrEmptyString(connectionString, "connectionString");

            // Each ';' ends one pair. The empty piece after a trailing ';' has no '=' and fails
            // the length check below, so "PORT=COM1;ADDRESS=3;" gives exactly two entries.
            string[] properties = connectionString.Split(new char[] { ';' });

            NamedProperties connectionProperties = new NamedProperties();

            foreach (string value in properties)
            {
                string[] connectionProperty = value.Split(new char[] { '=' }, 2);

                // Pieces without '=' are ignored. The text before the first '=' becomes the key,
                // and all the rest becomes the value, so "A=x=y" stores A as "x=y".
                if (connectionProperty != null && connectionProperty.Length > 1)
                {
                    // The indexer overwrites, so a key repeated in the text keeps its last value.
                    // Keys and values are not trimmed, so " PORT" and "PORT" are different keys.
                    connectionProperties[connectionProperty[0]] = connectionProperty[1];
                }
            }

            return connectionProperties;
        }

        /// <summary>
        /// Returns a <see cref="System.String"/> that represents this instance.
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // Delegates to the static overload, so both produce the same "key=value;" text that
            // Split reads back.
            return ToString(this);
        }

        /// <summary>
        /// To the string.
        /// </summary>
        /// <param name="namedProperties">The named properties.</param>
        /// <returns></returns>
        public static string ToString(NamedProperties namedProperties)
        {
            Guard.CollectionNotNullOrEmpty(namedProperties, "namedProperties");

            StringBuilder stringBuilder = new StringBuilder();     

            // Pairs are written in the dictionary's enumeration order, each followed by ';'. For
            // example, {PORT=COM1, ADDRESS=3} becomes "PORT=COM1;ADDRESS=3;" with a trailing
            // separator.
            foreach (KeyValuePair<string, string> keyvalue in namedProperties)
            {
                stringBuilder.Append(keyvalue.Key);
                stringBuilder.Append("=");

                stringBuilder.Append(keyvalue.Value);
                stringBuilder.Append(";");
            }

            return stringBuilder.ToString();
        }

        /// <summary>
        /// Expands a comma-separated address list into integers and never reads the instance's own
        /// entries. Each trimmed item is either one number or a "start-end" range added
        /// inclusively, so "1, 4-6" gives 1, 4, 5, 6. A start above the end adds nothing, text
        /// after a second '-' is ignored, and a non-numeric item throws from Convert.ToInt32
        /// instead of being skipped.
        /// </summary>
        public List<int> ParseToStringList(string address)
        {
            List<int> addressList = new List<int>();
            string[] reqAddress = address.Split(',');
            if (reqAddress != null)
            {
                foreach (string Splitrequest in reqAddress)
                {
                    string trimAddress = Splitrequest.Trim();
                    string[] rangeRequest = trimAddress.Split(new char[] { '-' });
                    if (rangeRequest != null)
                    {
                        // Blank items, such as the one after a trailing comma, are passed over
                        // before any conversion.
                        if (!string.IsNullOrEmpty(trimAddress))
                        {
                            //single request address
                            if (rangeRequest.Length == 1)
                            {
                                addressList.Add(Convert.ToInt32(trimAddress));
                            }
                            else
                            {
                                // An item beginning with '-' also splits into two pieces, so it is
                                // treated as a range whose empty start fails conversion.
                                int startingPoint = Convert.ToInt32(rangeRequest[0]);
                                int endingPoint = Convert.ToInt32(rangeRequest[1]);

                                for (int index = startingPoint; index <= endingPoint; index++)
                                {
                                    addressList.Add(index);
                                }
                            }
                        }
                    }
                }                
            }

            return addressList;
        }

        /// <summary>
        /// Works like ParseToStringList, but brackets and all spaces are removed first, and each
        /// item is tried as a plain number before a range. So "[1, 3-5]" gives 1, 3, 4, 5, and "-2"
        /// stays the single value -2.
        /// </summary>
        public static List<int> ToList(string inputString)
        {
            Guard.ArgumentNotNullOrEmptyString(inputString, "inputString");

            List<int> addressList = new List<int>();

            StringBuilder address = new StringBuilder(inputString);

            address.Replace("[", "");
            address.Replace("]", "");
            address.Replace(" ", "");

            inputString = address.ToString();

            string[] reqAddress = inputString.Split(',');

            foreach (string Splitrequest in reqAddress)
            {
                try
                {
                    // A conversion failure is caught and the item falls through to the range
                    // check. Items that are neither a number nor contain '-', including empty
                    // ones, are dropped without error.
                    addressList.Add(Convert.ToInt32(Splitrequest.Trim()));

                    continue;
                }
                catch (Exception)
                {
                    // Conversion error, fallback to range.
                }

                //Check for range request
                if (Splitrequest.Contains('-'))
                {
                    // Only the first two pieces are used, so for "3-5" the loop adds 3, 4 and 5. A
                    // non-numeric bound such as "3-x" throws out of the method, because this part
                    // runs outside the try.
                    string[] rangeRequest = Splitrequest.Split(new char[] { '-' });


                    //single request address
                    if (rangeRequest.Length == 1)
                    {
                        addressList.Add(Convert.ToInt32(rangeRequest[0]));

                    }
                    else
                    {
                        int startingPoint = Convert.ToInt32(rangeRequest[0]);
                        int endingPoint = Convert.ToInt32(rangeRequest[1]);

                        for (int index = startingPoint; index <= endingPoint; index++)
                        {
                            addressList.Add(index);
                        }
                    }
                }
            }
            return addressList;
        }

        /// <summary>
        /// Cleans the text the same way as ToList but keeps each piece as text without conversion,
        /// and empty pieces are kept too. For example, "[a, ,b]" becomes "a", "", "b" once the
        /// spaces are removed.
        /// </summary>
        public static List<string> ToStringList(string inputString)
        {
            Guard.ArgumentNotNullOrEmptyString(inputString, "inputString");

            List<string> list = new List<string>();

            StringBuilder address = new StringBuilder(inputString);

            address.Replace("[", "");
            address.Replace("]", "");
            address.Replace(" ", "");

            inputString = address.ToString();

            string[] splitString = inputString.Split(',');

            foreach (string strItem in splitString)
            {
                try
                {
                    list.Add(Convert.ToString(strItem.Trim()));

                    continue;
                }
                catch (Exception)
                {
                    continue;
                }
            }
            return list;
        }

        /// <summary>
        /// Builds one line per known key in a fixed order: port, device address, baud rate, parity,
        /// stop bits, protocol. Each line has the form "Label=value;" followed by a line break.
        /// Absent keys are left out, and keys outside this set are never shown.
        /// </summary>
        public static string ToActivityLogString(NamedProperties connectionProperties)
        {
            Guard.CollectionNotNullOrEmpty(connectionProperties, "connectionProperties");

            StringBuilder stringBuilder = new StringBuilder();

            if (connectionProperties.ContainsKey("PORT"))
            {
                stringBuilder.Append("Port=");
                stringBuilder.Append(connectionProperties["PORT"]);
                stringBuilder.Append(";");
                stringBuilder.AppendLine();
            }

            if (connectionProperties.ContainsKey("ADDRESS"))
            {
                stringBuilder.Append("Device Address=");
                stringBuilder.Append(connectionProperties["ADDRESS"].ToString());
                stringBuilder.Append(";");
                stringBuilder.AppendLine();
            }

            if (connectionProperties.ContainsKey("BAUDRATE"))
            {
                stringBuilder.Append("Baud Rate=");
                stringBuilder.Append(connectionProperties["BAUDRATE"].ToString());
                stringBuilder.Append(";");
                stringBuilder.AppendLine();
            }

            if (connectionProperties.ContainsKey("PARITY"))
            {
                stringBuilder.Append("Parity=");
                string parityString = "None";
                // Parity codes: "1" shows Odd, "2" shows Even, and any other value, including "0"
                // or text, shows None.
                if (connectionProperties["PARITY"].ToString() == "1")
                    parityString = "Odd";
                if (connectionProperties["PARITY"].ToString() == "2")
                    parityString = "Even";
                stringBuilder.Append(parityString);
                stringBuilder.Append(";");
                stringBuilder.AppendLine();
            }

            if (connectionProperties.ContainsKey("STOP_BITS"))
            {
                stringBuilder.Append("Stop Bits=");
                string stopBitsString = "One";
                // Only "1" shows Two; every other value shows One.
                if (connectionProperties["STOP_BITS"].ToString() == "1")
                    stopBitsString = "Two";
                stringBuilder.Append(stopBitsString);
                stringBuilder.Append(";");
                stringBuilder.AppendLine();
            }

            if (connectionProperties.ContainsKey("CONNECTION_TYPE"))
            {
                stringBuilder.Append("Protocol=");
                string protocolTypeString = connectionProperties["CONNECTION_TYPE"].ToString();
                // Matching ignores case and looks for a substring, so "ModbusRtu" shows Modbus
                // RTU. The ascii test runs second and wins if both words appear. Any other value
                // is shown unchanged.
                if (connectionProperties["CONNECTION_TYPE"].ToString().ToLower().Contains("rtu"))
                    protocolTypeString = "Modbus RTU";
                if (connectionProperties["CONNECTION_TYPE"].ToString().ToLower().Contains("ascii"))
                    protocolTypeString = "Modbus ASCII";
                stringBuilder.Append(protocolTypeString);
                stringBuilder.Append(";");
                stringBuilder.AppendLine();
            }
            return stringBuilder.ToString();
        }

        /// <summary>
        /// Returns string.Empty for a missing key instead of throwing. The key itself must be
        /// non-empty.
        /// </summary>
        public string GetFailSafeString(string key)
        {
            uDPI.Util.Guard.ArgumentNotNullOrEmptyString(key, "key");

            if (this.ContainsKey(key))
            {
                return Convert.ToString(this[key]);
            }
            else
                return string.Empty;
        }

        public int GetAsInteger(string key)
        {
            string value = GetFailSafeString(key);

            // Missing or empty entries give -1. A present non-numeric value such as "abc" throws
            // FormatException from Convert.ToInt32.
            if (string.IsNullOrEmpty(value))
            {
                return -1;
            }
            else
                return Convert.ToInt32(value);
        }

        public bool GetAsBool(string key)
        {
            string value = GetFailSafeString(key);

            // "0" is handled here because bool.TryParse only accepts the words true and false. Any
            // other text, including "1" or "yes", fails to parse, and false is returned.
            if (string.IsNullOrEmpty(value) || value == "0")
                return false;
            else
            {
                bool returnValue = false;
                bool.TryParse(value, out returnValue);
                return returnValue;
            }
        }

        /// <summary>
        /// Gets the custom property by the key. Throws a key not found exception if the key is not present.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <returns></returns>
        public string GetValueAsString(string key)
        {
            if (this.ContainsKey(key))
            {
                return this[key];
            }
            else
                throw new KeyNotFoundException("key " + key + " not found in the connection string");
        }

        /// <summary>
        /// Gets the custom property by the key. 
        /// Return default value if the key is not present
        /// </summary>
        /// <param name="key">The key.</param>
        /// <param name="defaultString">Default string to return</param>
        /// <returns></returns>
        public string GetValueAsString(string key, string defaultString)
        {
            if (this.ContainsKey(key))
            {
                return this[key];
            }
            else
                return defaultString;
        }

        /// <summary>
        /// Set value if key doesn't exists in the dictionary provided
        /// </summary>
        /// <param name="key">key</param>
        /// <param name="value">value</param>
        public void SetValueIfNoExists(string key, string value)
        {
            // Existing values are never overwritten, so applying defaults after loading keeps the
            // values that were already configured.
            if (!this.ContainsKey(key))
            {
                this[key] = value;
            }
        }

        /// <summary>
        /// Deep clone operation on Named Properties
        /// </summary>
        /// <returns></returns>
        public NamedProperties Clone()
        {
            // Built through the dictionary constructor, so the clone starts with the same pairs.
            // The values are strings, which cannot be changed in place.
            return new NamedProperties(this);
        }

        # region IDisposable Methods

        /// <summary>
        /// Disposes of the object by calling the virtual Dispose method.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);

            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Disposes of all resources.
        /// </summary>
        /// <param name="disposing">Indicates whether the call was initiated directly by a user.</param>
        protected virtual void Dispose(bool disposing)
        {
            // Only an explicit Dispose() call empties the entries; a call with false does nothing.
            // After disposal the instance holds no pairs.
            if (disposing)
            {
                Clear();
            }
        }

        # endregion
    }
}
