using System;

namespace uDTM.Common.DataContracts
{
    /// <summary>
    /// Represents the diagnostic information.
    /// </summary>
    [Serializable]
    public class DiagnosticInformation
    {
        /// <summary>
        /// The symbolic Id of the diagnostic.
        /// </summary>
        public string SymbolicId { get; private set; }

        /// <summary>
        /// The description of the diagnostic.
        /// </summary>
        public LocalizedText ErrorText { get; private set; }


        /// <summary>
        /// Initializes a new instance of the DiagnosticInformation class.
        /// </summary>
        public DiagnosticInformation(string symbolicId, LocalizedText errorText)
        {
            ErrorText = errorText;
            SymbolicId = symbolicId;
        }


        /// <summary>
        /// Initializes a new instance of the DiagnosticInformation class.
        /// </summary>
        public DiagnosticInformation(string symbolicId)
        {
            ErrorText = null;
            SymbolicId = symbolicId;
        }


        /// <summary>
        /// Initializes a new instance of the DiagnosticInformation class.
        /// </summary>
        public DiagnosticInformation(LocalizedText errorText)
        {
            ErrorText = errorText;
            SymbolicId = null;
        }

    }
}
