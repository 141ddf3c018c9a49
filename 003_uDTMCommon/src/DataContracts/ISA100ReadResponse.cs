namespace uDTM.Common.DataContracts
{
    /// <summary>
    /// Contains all properties for ISA100 read response.
    /// </summary>
    public class ISA100ReadResponse : ISA100TransactionResponse
    {
        /// <summary>
        /// Initializes a new instance of the ISA100ReadResponse class.
        /// </summary>
        public ISA100ReadResponse()
        { }
    }
}
