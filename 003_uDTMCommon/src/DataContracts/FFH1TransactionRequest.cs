namespace uDTM.Common.DataContracts
{
    /// <summary>
    /// Contains all properties for FFH1 transaction request.
    /// </summary>
    public class FFH1TransactionRequest : TransactionRequest
    {
        /// <summary>
        /// Gets or sets the index.
        /// </summary>
        public uint Index { get; set; }

        /// <summary>
        /// Gets or sets the SubIndex.
        /// </summary>
        public uint SubIndex { get; set; }

        /// <summary>
        /// Initializes a new instance of the FFH1Request class.
        /// </summary>
        public FFH1TransactionRequest()
        {
        }
    }
}
