namespace uDTM.Common.DataContracts
{
    /// <summary>
    /// Defines the abort functionality for device communication.
    /// </summary>
    public class AbortMessage
    {
        /// <summary>
        /// Initializes a new instance of the AbortMessage class.
        /// </summary>
        public AbortMessage(string details)
        {
            Details = details;
        }

        /// <summary>
        /// Details of abort information.
        /// </summary>
        public string Details { get; set; }
    }
}
