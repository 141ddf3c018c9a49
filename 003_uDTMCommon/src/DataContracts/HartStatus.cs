namespace uDTM.Common.DataContracts
{
    /// <summary>
    /// Contains all properties for HART status.
    /// </summary>
    public class HartStatus
    {
        /// <summary>
        /// Initializes a new instance of the Hartstatus class.
        /// </summary>
        public HartStatus()
        { }

        /// <summary>
        /// Initializes a new instance of the Hartstatus class.
        /// </summary>
        public HartStatus(int deviceStatus)
        {
            DeviceStatus = deviceStatus;
        }

        /// <summary>
        /// Gets the value of the command-specific portion of the response status.
        /// </summary>
        public int? CommandStatus { get; set; }

        /// <summary>
        /// Gets the value of the communication-specific portion of the response status.
        /// </summary>
        public int? CommunicationStatus { get; set; }

        /// <summary>
        /// Gets the value of the device-specific portion of the response status.
        /// </summary>
        public int DeviceStatus { get; set; }
    }
}
