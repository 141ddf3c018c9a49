/*
 * Exception for a failed download operation, derived from uException. Its four constructors cover
 * no message, a message, a wrapped inner exception, and deserialization.
 */
using System;

namespace uDTM.Common.Exceptions
{
    [Serializable]
    public class DownloadOperationFailedException : uException
    {
        public DownloadOperationFailedException() { }

        public DownloadOperationFailedException(string message) : base(message) { }

        public DownloadOperationFailedException(string message, Exception innerException) : base(message, innerException) { }

        /// <summary>
        /// Rebuilds the exception from serialized data.
        /// </summary>
        public DownloadOperationFailedException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context) { }

    }
}
