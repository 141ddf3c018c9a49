namespace uDTM.Common.DataContracts
{
    /// <summary>
    /// Contains all properties for ISA100 read request.
    /// </summary>
    public class ISA100ReadRequest : ISA100TransactionRequest
    {
        /// <summary>
        /// Initializes a new instance of the ISA100ReadRequest class.
        /// </summary>
        public ISA100ReadRequest()
        { }


    }
}
