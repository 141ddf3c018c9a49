/*
 * Defines uException, the common base for this library's own exception types, and
 * InitializationFailedException, which derives from it. Both offer the standard four constructors,
 * including the one used for deserialization, so callers can catch the whole family through
 * uException.
 */
using System;

namespace uDTM.Common.Exceptions
{
    [Serializable]
    public class uException : Exception
    {
        public uException() { }

        public uException(string message) : base(message) { }

        public uException(string message, Exception innerException) : base(message, innerException) { }

        /// <summary>
        /// Restores the message and inner exception from serialized data. Derived types pass their
        /// serialized data through to it.
        /// </summary>
        public uException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context) { }
    }

    /// <summary>
    /// Initializion Failed.
    /// </summary>
    [Serializable]
    public class InitializationFailedException : uException
    {
        public InitializationFailedException() { }

        public InitializationFailedException(string message) : base(message) { }

        public InitializationFailedException(string message, Exception innerException) : base(message, innerException) { }

        /// <summary>
        /// Rebuilds the exception from serialized data, like the base constructor it calls.
        /// </summary>
        public InitializationFailedException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context) { }
    }
}
