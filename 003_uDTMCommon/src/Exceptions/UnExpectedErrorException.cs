/*
 * Exception for an unexpected error, derived from uException. Its four constructors cover no
 * message, a message, a wrapped inner exception, and deserialization.
 */
using System;

namespace uDTM.Common.Exceptions
{
    [Serializable]
    public class UnExpectedErrorException : uException
    {
        public UnExpectedErrorException() { }

        public UnExpectedErrorException(string message) : base(message) { }

        public UnExpectedErrorException(string message, Exception innerException) : base(message, innerException) { }

        /// <summary>
        /// Rebuilds the exception from serialized data.
        /// </summary>
        public UnExpectedErrorException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context) { }
    }
}
