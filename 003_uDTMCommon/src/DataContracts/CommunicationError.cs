/*
 * Carries a communication failure as an enum kind with optional string details, and chains nested
 * failures through InnerError.
 */
using uDTM.Common.Core;
namespace uDTM.Common.DataContracts
{
    public class CommunicationError
    {
        public CommunicationError()
        {
            Error = CommunicationErrors.noError;
        }

        /// <summary>
        /// A call with no arguments binds to the parameterless constructor, and both leave Error as
        /// noError.
        /// </summary>
        public CommunicationError(CommunicationErrors error = CommunicationErrors.noError)
        {
            Error = error;
        }


        public CommunicationErrors Error { get; set; }

        public string ErrorCode { get; set; }

        public string ErrorDescriptor { get; set; }

        public CommunicationError InnerError { get; set; }
    }
}
