using System;

namespace uDPI.Util
{
    /// <summary>
    /// Exception thrown by an async operation that was cancelled via a CancellationToken.
    /// CancellationToken.ThrowIfCancellationRequested() throws this exception.
    /// </summary>
    public class DpiAsyncOperationCancelledException : Exception
    {
        public DpiAsyncOperationCancelledException() { }
        public DpiAsyncOperationCancelledException(string message) : base(message) { }
        public DpiAsyncOperationCancelledException(string message, System.Exception innerException) : base(message, innerException) { }
    }
}
