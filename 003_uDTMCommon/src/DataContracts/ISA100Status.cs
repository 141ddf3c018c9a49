namespace uDTM.Common.DataContracts
{
    /// <summary>
    /// Contains all properties for ISA100 status.
    /// </summary>
    public class ISA100Status
    {
        /// <summary>
        /// Initializes a new instance of the ISA100Status class.
        /// </summary>
        public ISA100Status()
        { }

        /// <summary>
        /// Gets or sets the service feedback code.
        /// </summary>
        public uint ServiceFeedbackCode { get; set; }

        /// <summary>
        /// Gets or sets the extended service feedback code.
        /// </summary>
        public uint ExtendedServiceFeedbackCode { get; set; }

        /// <summary>
        /// Gets or sets the status description.
        /// </summary>
        public string StatusDescription { get; set; }

        /// <summary>
        /// Gets or sets the service feedback description.
        /// </summary>
        public string ServiceFeebackDescription { get; set; }

        /// <summary>
        /// Gets or sets the additional code.
        /// </summary>
        public long? AdditionalCode { get; set; }

        /// <summary>
        /// Gets or sets the additional description.
        /// </summary>
        public string AdditionalDescription { get; set; }

        /// <summary>
        /// Gets or sets the status code.
        /// </summary>
        public int? StatusCode { get; set; }
    }
}
