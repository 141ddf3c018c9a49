namespace uDTM.Common.DataContracts
{
    /// <summary>
    /// Contains all properties for FF H1 read response.
    /// </summary>
    public class FFH1ReadResponse : FFH1TransactionResponse
    {
        /// <summary>
        /// Gets or sets the command specific data received in the FF telegram.
        /// </summary>
        public byte[] CommunicationData { get; set; }

        /// <summary>
        /// Initializes a new instance of the FFH1ReadResponse class.
        /// </summary>
        public FFH1ReadResponse()
        { }
    }
}
