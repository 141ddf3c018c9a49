namespace uDTM.Common.DataContracts
{
    /// <summary>
    /// Contains all properties for Profibus DPv1 write request.
    /// </summary>
    public class ProfibusDpv1WriteRequest : TransactionRequest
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
        /// Gets or sets the command specific data that need to be sent with the Profibus DPv1 telegram.
        /// </summary>
        public byte[] CommunicationData { get; set; }

        /// <summary>
        /// Initializes a new instance of the ProfibusDpv1WriteRequest class.
        /// </summary>
        public ProfibusDpv1WriteRequest()
        { }
    }
}
