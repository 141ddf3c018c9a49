/*
 * Exception that JobManager.GetJob throws when no live job has the requested id, so most id-based
 * JobManager calls can raise it.
 */
using System;
using System.Runtime.Serialization;

namespace uDTM.Common.JobManager
{
    public class JobNotFoundException : Exception
    {
        public JobNotFoundException() { }

        public JobNotFoundException(string message) : base(message) { }

        public JobNotFoundException(string message, Exception innerException) : base(message, innerException) { }

        public JobNotFoundException(SerializationInfo info, StreamingContext context) : base(info, context) { }
    }
}
