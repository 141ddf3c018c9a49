namespace uDTM.Common.DataContracts
{
    /// <summary>
    /// Contains all properties for ISA100 write request.
    /// </summary>
    public class ISA100WriteRequest : ISA100TransactionRequest
    {
        /// <summary>
        /// Initializes a new instance of the ISA100WriteRequest class.
        /// </summary>
        public ISA100WriteRequest()
        { }
    }
}
