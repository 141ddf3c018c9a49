/*
 * Exception raised when cancelling a job fails. JobManager.CancelJob wraps the failure message in
 * it.
 */
using System;

namespace uDTM.Common
{
    public class AsyncOperationCancelFailedException : Exception
    {
        public AsyncOperationCancelFailedException() { }
        public AsyncOperationCancelFailedException(string message) : base(message) { }
        public AsyncOperationCancelFailedException(string message, Exception innerException) : base(message, innerException) { }
    }
}
