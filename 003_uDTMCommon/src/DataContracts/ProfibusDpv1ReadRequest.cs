namespace uDTM.Common.DataContracts
{
    /// <summary>
    /// Contains all properties for Profibus DPv1 read request.
    /// </summary>
    public class ProfibusDpv1ReadRequest : TransactionRequest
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
        /// Initializes a new instance of the ProfibusDpv1ReadRequest class.
        /// </summary>
        public ProfibusDpv1ReadRequest()
        { }

    }
}
