namespace uDTM.Common.DataContracts
{
    /// <summary>
    /// Contains all properties for Profibus DVT1 write response.
    /// </summary>
    public class ProfibusDpv1WriteResponse : TransactionResponse
    {
        /// <summary>
        /// Gets or sets the Index.
        /// </summary>
        public byte Index { get; set; }

        /// <summary>
        /// Gets or sets the Slot.
        /// </summary>
        public byte Slot { get; set; }

        /// <summary>
        /// 0 = CommunicationStatus.Ok
        /// 1 = CommunicationStatus.TimedOut
        /// 2 = CommunicationStatus.CommunicationError
        /// 3 = CommunicationStatus.InvalidCommunicationReference
        /// 4 = CommunicationStatus.NoConnection
        /// 5 = CommunicationStatus.NoNetwork
        /// 6 = CommunicationStatus.NoRemoteNetwork
        /// 7 = CommunicationStatus.NoRouter
        /// 8 = CommunicationStatus.PortDoesNotExist
        /// 9 = CommunicationStatus.RemoteUnknownCommunicationError
        /// 10 = CommunicationStatus.RemoteNodeOverloaded
        /// 100 = CommunicationStatus.EndOfStatusList
        /// </summary>        
        public string errorCode { get; set; }

        /// <summary>
        /// Initializes a new instance of the ProfibusDpv1WriteResponse class.
        /// </summary>
        public ProfibusDpv1WriteResponse()
        {
        }
    }
}
