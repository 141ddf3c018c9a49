namespace uDTM.Common.DataContracts
{
    /// <summary>
    /// Contains all properties for FF H1 read request.
    /// </summary>
    public class FFH1ReadRequest : FFH1TransactionRequest
    {
        /// <summary>
        /// Initializes a new instance of the FFH1ReadRequest class.
        /// </summary>
        public FFH1ReadRequest()
        { }
    }
}
