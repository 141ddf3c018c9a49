#region  Using Directives
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;
using uDPI.Util;
#endregion

namespace uDPI.Common
{
    /// <summary> DeviceIdentity: An abstracted host and device type reference, which allows the HHT 
    /// package to leverage non-specified device types without linking to 3D home component.</summary>
    [Serializable]
    public class DeviceIdentity : NamedProperties
    {
        #region Constructors (2) 

        public static DeviceIdentity Split(string connectionString)
        {
            Guard.ArgumentNotNullOrEmptyString(connectionString, "connectionString");

            string[] deviceIdentityPropertyList = connectionString.Split(';');
            DeviceIdentity deviceIdentity = new DeviceIdentity();

            foreach (string deviceIdentityProperty in deviceIdentityPropertyList)
            {
                string[] propNamevalue = deviceIdentityProperty.Split(new char[] { '=' }, 2);
                if (propNamevalue != null && propNamevalue.Length > 1)
                {
                    deviceIdentity[propNamevalue[0]] = propNamevalue[1];
                }
            }

            return deviceIdentity;
        }



        /// <summary> Constructor </summary>
        public DeviceIdentity()
        {
            Initialize();
        }


        private void Initialize()
        {
            HostName = Dns.GetHostName();
            UID = Guid.NewGuid();
        }
        /// <summary> Constructor </summary>
        /// <param name="dictionary">Dictionary</param>
        public DeviceIdentity(IDictionary<string, string> dictionary)
            : base(dictionary)
        {
            Initialize();
        }

        #endregion Constructors 

        #region Public Properties (20) 

        /// <summary> Gets or sets UID </summary>
        public Guid UID
        {
            get { return GetValueAsGuid("UID"); }
            set { this["UID"] = value.ToString(); }
        }

        /// <summary> Gets or sets DeviceID </summary>
        public string DeviceID
        {
            get { return GetFailSafeString("DeviceID"); }
            set { this["DeviceID"] = value; }
        }

        /// <summary> Gets or sets PORT </summary>
        public string Port
        {
            get { return GetFailSafeString("PORT"); }
            set { this["PORT"] = value; }
        }

        /// <summary> Gets or sets HOST </summary>
        public string HostName
        {
            get { return GetValueAsString("HOST"); }
            set { this["HOST"] = value; }
        }

        /// <summary> Gets or sets Vendor Code </summary>
        public Int32 VendorCode
        {
            get { return GetValueAsInteger("VENDOR"); }
            set { this["VENDOR"] = Convert.ToString(value); }
        }

        /// <summary> Gets or sets DisplayName </summary>
        public string DisplayName
        {
            get { return GetValueAsString("DisplayName"); }
            set { this["DisplayName"] = value; }
        }

        /// <summary> Gets or sets DEVICE_NAME </summary>
        public string DeviceName
        {
            get { return GetFailSafeString("DEVICE_NAME"); }
            set { this["DEVICE_NAME"] = value; }
        }

        /// <summary> Gets or sets VENDOR_NAME </summary>
        public string VendorName
        {
            get { return GetValueAsString("VENDOR_NAME"); }
            set { this["VENDOR_NAME"] = value; }
        }

        /// <summary> Gets or sets DeviceTypeCode </summary>
        public Int32 DeviceTypeCode
        {
            get { return GetValueAsInteger("DEVICE_TYPE_CODE"); }
            set { this["DEVICE_TYPE_CODE"] = Convert.ToString(value); }
        }

        /// <summary> Gets or sets DEVICE_TAG </summary>
        public string DeviceTag
        {
            get { return GetFailSafeString("DEVICE_TAG"); }
            set { this["DEVICE_TAG"] = value; }
        }

        /// <summary> Gets or sets VERSION </summary>
        public Int32 SoftwareRevision
        {
            get { return GetValueAsInteger("VERSION"); }
            set { this["VERSION"] = Convert.ToString(value); }
        }

        /// <summary> Gets or sets MAJORVERSION </summary>
        public Int32 MajorVersion
        {
            get { return GetValueAsInteger("MAJORVERSION"); }
            set { this["MAJORVERSION"] = Convert.ToString(value); }
        }

        /// <summary> Gets or sets MINORVERSION </summary>
        public Int32 MinorVersion
        {
            get { return GetValueAsInteger("MINORVERSION"); }
            set { this["MINORVERSION"] = Convert.ToString(value); }
        }

        /// <summary> Gets or sets VERSION_TEXT </summary>
        public string VersionText
        {
            get { return GetFailSafeString("VERSION_TEXT"); }
            set { this["VERSION_TEXT"] = value; }
        }

        /// <summary> Gets or sets BoardType </summary>
        public Int32 BoardType
        {
            get { return GetValueAsInteger("BoardType"); }
            set { this["BoardType"] = Convert.ToString(value); }
        }

        /// <summary> Gets or sets ADDRESS </summary>
        public Int32 Address
        {
            get { return GetValueAsInteger("ADDRESS"); }
            set { this["ADDRESS"] = Convert.ToString(value); }
        }

        /// <summary> Gets or sets CONNECTION_TYPE </summary>
        public string ConnectionType
        {
            get { return GetFailSafeString("CONNECTION_TYPE"); }
            set { this["CONNECTION_TYPE"] = value; }
        }

        /// <summary> Gets or sets DeviceModel </summary>
        public string DeviceModel
        {
            get { return GetFailSafeString("DeviceModel"); }
            set { this["DeviceModel"] = value; }
        }

        /// <summary> Gets or sets DeviceType </summary>
        public string DeviceType
        {
            get { return GetFailSafeString("DeviceType"); }
            set { this["DeviceType"] = value; }
        }

        /// <summary> Gets Text </summary>
        public string Text
        {
            get
            {
                String result = "";
                result += (Address == -1) ? "" : Address.ToString("000");
                result += (Address == -1) ? "" : ": ";
                result += DeviceTag.ToString();
                result += (DeviceTypeCode == -1) ? "" : ", ";
                result += (DeviceTypeCode == -1) ? "" : DeviceTypeCode.ToString();

                if (!string.IsNullOrEmpty(DeviceModel))
                    result += " (" + DeviceModel.ToString() + ")";

                return result;
            }
        }

        /// <summary> Gets or sets ISSUPPORTED </summary>
        public bool IsSupported
        {
            get { return GetValueAsBoolean("ISSUPPORTED"); }
            set { this["ISSUPPORTED"] = Convert.ToString(value); }
        }

        #endregion Public Properties 

        #region Public Methods (7) 

        public static string ToString(DeviceIdentity namedProperties)
        {
            Guard.CollectionNotNullOrEmpty(namedProperties, "namedProperties");

            // serialize the collection
            var sb = new StringBuilder();
            foreach (var property in namedProperties)
            {
                sb.Append(property.Key);
                sb.Append("=");
                sb.Append(property.Value);
                sb.Append(";");
            }

            return sb.ToString();
        }

        public Int32 GetValueAsInteger(string key)
        {
            Int32 result;
            if (!Int32.TryParse(GetFailSafeString(key), out result))
            {
                return -1;
            }
            return result;
        }

        public bool GetValueAsBoolean(string key)
        {
            bool result = false;
            if (!Boolean.TryParse(this[key].ToString(), out result))
            {
                return result;
            }
            return result;
        }



        public string GetValueAsString(string key)
        {
            return Convert.ToString(this[key]);
        }

        public Guid GetValueAsGuid(string key)
        {
            Guid result = System.Guid.Empty;

            string value = string.IsNullOrEmpty(key) ? null : GetFailSafeString(key);

            if (!string.IsNullOrEmpty(value)
                && result.ToString().Length == value.Length)
            {
                Guid.TryParse(value, out result);
            }

            return result;
        }
        #endregion Public Methods 
    }
}
