namespace uDTM.Common.DataContracts
{
    /// <summary>
    /// Contains all properties for FF H1 write request.
    /// </summary>
    public class FFH1WriteRequest : FFH1TransactionRequest
    {
        /// <summary>
        /// Gets or sets the command specific data that need to be sent with the FF telegram.
        /// </summary>
        public byte[] CommunicationData { get; set; }

        /// <summary>
        /// Initializes a new instance of the FFH1WriteRequest class.
        /// </summary>
        public FFH1WriteRequest()
        { }


    }
}
