namespace uDTM.Common.DataContracts
{
    /// <summary>
    /// Contains all properties for FF H1 write response.
    /// </summary>
    public class FFH1WriteResponse : FFH1TransactionResponse
    {
        /// <summary>
        /// Initializes a new instance of the FFH1WriteResponse class.
        /// </summary>
        public FFH1WriteResponse()
        { }
    }
}
