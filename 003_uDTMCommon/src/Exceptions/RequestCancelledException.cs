/*
 * Exception for a cancelled request, derived from uException. Its constructors take no message, a
 * message, a message with an inner exception, or serialized data.
 */
using System;

namespace uDTM.Common.Exceptions
{
    [Serializable]
    public class RequestCancelledException : uException
    {
        public RequestCancelledException() { }

        public RequestCancelledException(string message) : base(message) { }

        public RequestCancelledException(string message, Exception innerException) : base(message, innerException) { }

        public RequestCancelledException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context) { }
    }
}
