using System;

namespace uDPI.Util
{
    /// <summary>
    /// Exception thrown if compensation fails after an async operation is cancelled.
    /// </summary>
    public class DpiAsyncOperationCancelFailedException : Exception
    {
        public DpiAsyncOperationCancelFailedException() { }
        public DpiAsyncOperationCancelFailedException(string message) : base(message) { }
        public DpiAsyncOperationCancelFailedException(string message, System.Exception innerException) : base(message, innerException) { }
    }
}
