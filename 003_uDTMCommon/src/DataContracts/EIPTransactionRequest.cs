namespace uDTM.Common.DataContracts
{
    /// <summary>
    /// Contains all properties for ethernet IP transaction request.
    /// </summary>
    public class EIPTransactionRequest : TransactionRequest
    {
        /// <summary>
        /// Initializes a new instance of the EIPTransactionRequest class.
        /// </summary>
        public EIPTransactionRequest()
        { }
    }
}
