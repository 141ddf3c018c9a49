/*
 * Exception for a failed online comparison, derived from uException. Its four constructors cover
 * no message, a message, a wrapped inner exception, and deserialization.
 */
using System;

namespace uDTM.Common.Exceptions
{
    [Serializable]
    public class OnlineComparisionFailedException : uException
    {
        public OnlineComparisionFailedException() { }

        public OnlineComparisionFailedException(string message) : base(message) { }

        public OnlineComparisionFailedException(string message, Exception innerException) : base(message, innerException) { }

        /// <summary>
        /// Rebuilds the exception from serialized data.
        /// </summary>
        public OnlineComparisionFailedException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context) { }
    }
}
