namespace uDTM.Common.DataContracts
{
    /// <summary>
    /// Contains all properties for HART transaction request.
    /// </summary>
    public class HartTransactionRequest : TransactionRequest
    {
        /// <summary>
        /// Gets or sets the command number.
        /// </summary>
        public ushort CommandNumber { get; set; }

        /// <summary>
        /// Gets or sets the command specific data that need to be sent with the HART telegram.
        /// </summary>
        public byte[] CommunicationData { get; set; }

        /// <summary>
        /// Initializes a new instance of the HartTransactionRequest class.
        /// </summary>
        public HartTransactionRequest()
        {
        }
    }
}
