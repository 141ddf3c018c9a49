/*
 * Exception that CancellationToken throws to unwind work whose cancellation was requested.
 */
using System;

namespace uDTM.Common
{
    public class AsyncOperationCancelledException : Exception
    {
        public AsyncOperationCancelledException() { }
        public AsyncOperationCancelledException(string message) : base(message) { }
        public AsyncOperationCancelledException(string message, Exception innerException) : base(message, innerException) { }
    }
}
