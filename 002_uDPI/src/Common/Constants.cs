namespace uDPI.Common
{
   /// <summary>
   /// Constants used across the system.
   /// </summary>
   public class Constants
   {
      #region Configuration XML Fields

      /// <summary>
      /// Field name of preference setting.
      /// </summary>
      public const string PreferenceFileName = "PreferenceSetting.xml";
      
      #region COM Parameters

      /// <summary>
      /// Field name of the port for COM.
      /// </summary>
      public const string PORT = "PORT";

      /// <summary>
      /// Field name of the type for COM.
      /// </summary>
      public const string TYPE = "TYPE";

      /// <summary>
      /// Field name of the stop bits for COM.
      /// </summary>
      public const string STOP_BITS = "STOP_BITS";

      /// <summary>
      /// Field name of the parity for COM.
      /// </summary>
      public const string PARITY = "PARITY";

      /// <summary>
      /// Field name of the baud rate for COM.
      /// </summary>
      public const string BAUD_RATE = "BAUDRATE";

      /// <summary>
      /// Field name of the IP address for COM.
      /// </summary>
      public const string ADDRESS = "ADDRESS";

      /// <summary>
      /// Field name of the IP address modbus.
      /// </summary>
      public const string IPADDRESS = "IPADDRESS";

      /// <summary>
      /// Field name of the start IP address modbus.
      /// </summary>
      public const string START_IPADDRESS = "START_IPADDRESS";

      /// <summary>
      /// Field name of the end IP address modbus.
      /// </summary>
      public const string END_IPADDRESS = "END_IPADDRESS";

      /// <summary>
      /// Field name of the TCP port for modbus.
      /// </summary>
      public const string TCP_PORT = "PORT";

      /// <summary>
      /// Field name of the address set for modbus.
      /// </summary>
      public const string ADDRESS_SET = "ADDRESS_SET";

      /// <summary>
      /// Field name of the toggles RTS for modbus.
      /// </summary>
      public const string TOGGLES_RTS = "TOGGLES_RTS";

      /// <summary>
      /// Field name of the master type for modbus.
      /// </summary>
      public const string MASTER_TYPE = "MASTER_TYPE";

      /// <summary>
      /// Field name of the connection type for modbus.
      /// </summary>
      public const string CONNECTION_TYPE = "CONNECTION_TYPE";

      /// <summary>
      /// Field name of the host Address.
      /// </summary>
      public const string HOST = "HOST";

      /// <summary>
      /// Field name of the device tag.
      /// </summary>
      public const string DEVICE_TAG = "DEVICE_TAG";

      /// <summary>
      /// Field Name of the Vendor Code.
      /// </summary>
      public const string VENDOR_CODE = "VENDOR";

      /// <summary>
      /// Field name of the version.
      /// </summary>
      public const string VERSION = "VERSION";

      /// <summary>
      /// Field name of the major version.
      /// </summary>
      public const string MAJORVERSION = "MAJORVERSION";

      /// <summary>
      /// Field name of the minor version.
      /// </summary>
      public const string MINORVERSION = "MINORVERSION";

      /// <summary>
      /// Field Name of the Device Type.
      /// </summary>
      public const string DEVICE_TYPE_CODE = "DEVICE_TYPE_CODE";

      /// <summary>
      /// Field Name of the Max Time Out.
      /// </summary>
      public const string MAX_TIMEOUT = "MAX_TIMEOUT";

      /// <summary>
      /// Field name of the estimated time.
      /// </summary>
      public const string ESTIMATED_TIME = "ESTIMATED_TIME";

      #endregion COM Parameters

      /// <summary>
      /// Field name of the Device ID.
      /// </summary>
      public const string DEVICE_ID = "DeviceID";

      /// <summary>
      /// Field name of the Device Name.
      /// </summary>
      public const string DEVICE_NAME = "DEVICE_NAME";

      /// <summary>
      /// Field name of the Name of Vendor.
      /// </summary>
      public const string VENDOR_NAME = "VENDOR_NAME";

      /// <summary>
      /// Field name of the Current Version.
      /// </summary>
      public const string VERSION_TEXT = "VERSION_TEXT";

      /// <summary>
      /// Field name of the Feature Key.
      /// </summary>
      public const string FEATURE_KEY = "FEATURE_KEY";

      /// <summary>
      /// Field Name of the Name.
      /// </summary>
      public const string NAME = "NAME";

      /// <summary>
      /// Field Name of the Mode.
      /// </summary>
      public const string MODE = "MODE";

      /// <summary>
      /// Field name of the Bluetooth name.
      /// </summary>
      public const string BTDeviceName = "BT_DEVICE_NAME";

      /// <summary>
      /// Field name of the Bluetooth address.
      /// </summary>
      public const string BTDeviceAddress = "BT_DEVICE_ADDRESS";

      /// <summary>
      /// Field name of the delay.
      /// </summary>
      public const string DELAY = "DELAY";

      /// <summary>
      /// Field name of the Issupported.
      /// </summary>
      public const string ISSUPPORTED = "ISSUPPORTED";

      /// <summary>
      /// Field name of the language used in the configuration file.
      /// </summary>
      public const string LANGUAGE = "Language";

      /// <summary>
      /// Field Name of the indicator Type.
      /// </summary>
      public const string INDICATORTYPE = "IndicatorType";

      /// <summary>
      /// Field Name of network tree state.
      /// </summary>
      public const string NETWORKTREESTATE = "NetworkTreeState";

      /// <summary>
      /// Field Name of show only vendor supported device.
      /// </summary>
      public const string SHOWONLYVENDERSUPPORTEDDEVICES = "ShowOnlyVendorSupportedDevices";

      /// <summary>
      /// Field Name of Is Service Running.
      /// </summary>
      public const string ISSERVICERUNNING = "IsServiceRunning";

      /// <summary>
      /// Field name of the User Preference Settings.
      /// </summary>
      public const string PREFERENCESETTING = "PreferenceSetting";

      /// <summary>
      /// Field name of the place holder icon.
      /// </summary>
      public const string PLACEHOLDERICON = "PlaceHolderIcon";

      #endregion Configuration XML Fields

      #region Language

      /// <summary>
      /// English language code.
      /// </summary>
      public const int ENGLISH = 1033;

      #endregion Language
      
      #region Messages

      /// <summary>
      /// Invalid data error message.
      /// </summary>
      public const string INVALID_DATA = "Character does not match input mask.";

      /// <summary>
      /// NAN message.
      /// </summary>
      public const string NAN = "NaN";

      #endregion Messages

      #region Enum Values

      public const string ReadWrite = "ReadWrite";
      public const string Application = "Application";
      public const string Device = "Device";
      public const string Addition = "Addition";
      public const string Subtraction = "Subtraction";
      public const string Multiplication = "Multiplication";
      public const string Division = "Division";

      #endregion Enum Values
   }

   public class DataType
   {
      public const string Bool = "Bool";
      public const string Byte = "Byte";
      public const string Int8 = "Int8";
      public const string Int16 = "Int16";
      public const string Int24 = "Int24";
      public const string Int32 = "Int32";
      public const string Int64 = "Int64";
      public const string UInt8 = "UInt8";
      public const string UInt16 = "UInt16";
      public const string UInt24 = "UInt24";
      public const string UInt32 = "UInt32";
      public const string UInt64 = "UInt64";
      public const string Float = "Float";
      public const string Double = "Double";
      public const string Packed = "Packed";
      public const string String = "String";
      public const string Date = "Date";
      public const string DateTime = "DateTime";
      public const string Time = "Time";
      public const string TimeValue = "TimeValue";
      public const string HexDecimal = "HexDecimal";
      public const string Bit = "Bit";
      public const string TimeDifference = "TimeDifference";
   }

   public class StatusImages
   {
      public const string Error = "Error.ico";
      public const string Warning = "Warning.ico";
      public const string Edit = "Edit.ico";
      public const string Onload = "onload.ico";
      public const string Onread = "onread.ico";
   }
}
