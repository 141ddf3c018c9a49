/*
 * Exception for a failed print operation, derived from uException. Its four constructors cover no
 * message, a message, a wrapped inner exception, and deserialization.
 */
using System;

namespace uDTM.Common.Exceptions
{
    [Serializable]
    public class PrintOperationFailedException : uException
    {
        public PrintOperationFailedException() { }

        public PrintOperationFailedException(string message) : base(message) { }

        public PrintOperationFailedException(string message, Exception innerException) : base(message, innerException) { }

        /// <summary>
        /// Rebuilds the exception from serialized data.
        /// </summary>
        public PrintOperationFailedException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context) { }
    }
}
