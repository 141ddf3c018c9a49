using System;
using System.Runtime.Serialization;

namespace uDTM.Common.Exceptions
{
    // Represents an upload operation failure between DTM and device by the protocols.
    [Serializable]
    public class UploadOperationFailedException : uException
    {
        // Constructor
        public UploadOperationFailedException() : base() { }

        // Constructor by message
        public UploadOperationFailedException(string message) : base(message) { }

        // Constructor by message and inner exception
        public UploadOperationFailedException(string message, Exception innerException) : base(message, innerException) { }

        // Constructor by seralization info and streaming context
        public UploadOperationFailedException(SerializationInfo info, StreamingContext context) : base(info, context) { }
    }
}
