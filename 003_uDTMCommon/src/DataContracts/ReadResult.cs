using System;

namespace uDTM.Common.DataContracts
{
    /// <summary>
    /// Represents the result of data objects call.
    /// </summary>
    [Serializable]
    public sealed class ReadResult
    {
        /// <summary>
        /// Initializes the new instanse of Communication component name attribute.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Initializes the new instanse of Data object Value attribute.
        /// </summary>
        public object Value { get; set; }

        /// <summary>
        /// Initializes the new instanse of quantitative measure of the quality of the indicated data.
        /// </summary>
        public StatusCode StatusCode { get; set; }

        /// <summary>
        /// Initializes the new instanse of values assigned by field devices.
        /// </summary>
        public DateTime SourceTimestamp { get; set; }

        /// <summary>
        /// Initializes the new instanse of values assigned by the server.
        /// </summary>
        public DateTime ServerTimestamp { get; set; }

        /// <summary>
        /// list of vendor - specific diagnostic information.
        /// </summary>
        public DiagnosticInformation DiagnosticInfo { get; set; }

        /// <summary>
        /// Initialize read result.
        /// </summary>
        public ReadResult()
        {
        }


        /// <summary>
        /// Initialize read result.
        /// </summary>
        public ReadResult(object value, StatusCode statusCode, DateTime sourceTimestamp, DateTime serverTimestamp, DiagnosticInformation diagnosticInfo)
        {
            Value = value;
            StatusCode = statusCode;
            SourceTimestamp = sourceTimestamp;
            ServerTimestamp = serverTimestamp;
            DiagnosticInfo = diagnosticInfo;
        }
    }
}
