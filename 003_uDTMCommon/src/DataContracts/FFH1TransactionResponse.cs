namespace uDTM.Common.DataContracts
{
    /// <summary>
    /// Contains all properties for FF H1 transaction response.
    /// </summary>
    public class FFH1TransactionResponse : TransactionResponse
    {
        /// <summary>
        /// Gets or sets the error code.
        /// </summary>
        public uint ErrorCode { get; set; }

        /// <summary>
        /// Initializes a new instance of the FFH1TransactionResponse class.
        /// </summary>
        public FFH1TransactionResponse()
        {
        }
    }
}
