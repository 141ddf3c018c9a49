using System;

namespace uDTM.Common.DataContracts
{
    /// <summary>
    /// Represents the result of the write Data.
    /// </summary>
    [Serializable]
    public class WriteResult
    {
        /// <summary>
        /// Component name.
        /// </summary>
        public string Name { get; set; }


        /// <summary>
        /// The result of write call.
        /// </summary>
        public StatusCode ResultCode { get; set; }


        /// <summary>
        /// List of vendor - specific diagnostic infromation.
        /// </summary>
        public DiagnosticInformation DiagnosticInfo { get; set; }


        /// <summary>
        /// Initializes a new instance of the WriteResult class.
        /// </summary>
        public WriteResult(string name, StatusCode resultCode, DiagnosticInformation diagnosticInfo)
        {
            Name = name;
            ResultCode = resultCode;
            DiagnosticInfo = diagnosticInfo;
        }

    }
}
