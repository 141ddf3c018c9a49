namespace uDTM.Common.DataContracts
{
    /// <summary>
    /// Contains all properties for ethernet IP transaction response.
    /// </summary>
    public class EIPTransactionResponse : TransactionResponse
    {
        /// <summary>
        /// Initializes a new instance of the EIPTransactionResponse class.
        /// </summary>
        public EIPTransactionResponse()
        {
        }
    }
}
