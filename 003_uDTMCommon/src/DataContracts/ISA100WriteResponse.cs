namespace uDTM.Common.DataContracts
{
    /// <summary>
    /// Contains all properties for ISA100 write response.
    /// </summary>
    public class ISA100WriteResponse : ISA100TransactionResponse
    {
        /// <summary>
        /// Initializes a new instance of the ISA100WriteResponse class.
        /// </summary>
        public ISA100WriteResponse()
        { }
    }
}
