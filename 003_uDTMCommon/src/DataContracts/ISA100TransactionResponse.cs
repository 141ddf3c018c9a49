namespace uDTM.Common.DataContracts
{
    /// <summary>
    /// Contains all properties for ISA100 transaction response.
    /// </summary>
    public class ISA100TransactionResponse : TransactionResponse
    {
        /// <summary>
        /// Gets the ISA100 status.
        /// </summary>
        public ISA100Status Status { get; set; }

        /// <summary>
        /// Gets the command specific data received in the telegram.
        /// </summary>
        public byte[] CommunicationData { get; set; }

        /// <summary>
        /// Initializes a new instance of the ISA100TransactionResponse class.
        /// </summary>
        public ISA100TransactionResponse()
        { }
    }
}
