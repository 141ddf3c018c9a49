namespace uDPI.Util
{
    public class CancellationToken
    {
        public bool IsCancellationRequested
        {
            get
            {
                lock (_CancellationRequestedLock)
                {
                    return _IsCancellationRequested;
                }
            }
            private set
            {
                lock (_CancellationRequestedLock)
                {
                    _IsCancellationRequested = value;
                }
            }
        }

        private object _CancellationRequestedLock = null;
        // implementation based on .Net 4.0 CancellationToken class, which implements a lock free version using thread-static storage. Not needed for 3.0/3.5.
        private bool _IsCancellationRequested = false;  

        public CancellationToken()
        {
            _CancellationRequestedLock = new object();
        }

        /// <summary>
        /// Cancels the operation
        /// </summary>
        public void Cancel()
        {
            IsCancellationRequested = true;
        }

        /// <summary>
        /// Throws the DpiAsyncOperationCancelledException if the token has had cancellation requested.
        /// </summary>
        /// <exception cref="DpiAsyncOperationCancelledException">Thrown if cancellation has been requested.</exception>
        public void ThrowIfCancellationRequested()
        {
            if (IsCancellationRequested)
            {
                throw new DpiAsyncOperationCancelledException("Operation cancelled");
            }
        }
    }
}
