namespace uDTM.Common.DataContracts
{
    /// <summary>
    /// Defines the device identification related information.
    /// </summary>
    public class DeviceIdentificationInfo
    {
        /// <summary>
        /// The manufacturer ID of the device.
        /// </summary>
        public uint VendorId { get; private set; }

        /// <summary>
        /// The device type Code of the device
        /// </summary>
        public uint DeviceTypeCode { get; private set; }

        /// <summary>
        /// Revision version of the device.
        /// </summary>
        public uint Revision { get; private set; }

        /// <summary>
        /// Initializes a new instance of the DeviceIdentificationInfo class.
        /// </summary>
        public DeviceIdentificationInfo(uint vendorId, uint deviceTypeCode, uint revision)
        {
            VendorId = vendorId;
            DeviceTypeCode = deviceTypeCode;
            Revision = revision;
        }
    }
}
