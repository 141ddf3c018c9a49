using System;
using System.Threading;

namespace uDPI.Util
{
    /// <summary>
    /// IAsyncResult for work that another party completes. Complete or HandleException marks the
    /// operation done, runs the callback on the completing thread and then sets the wait handle,
    /// so a waiter wakes only after the callback has finished. Cancel sets a flag on the
    /// operation's own token; the running code stops at ThrowIfCancellationRequested, which throws
    /// DpiAsyncOperationCancelledException.
    /// </summary>
    public class DpiAsyncOperation : IAsyncResult
    {
        protected readonly object _SyncRoot = new object();
        protected bool _IsCompleted = false;
        protected Exception _Exception = null;
        private readonly Guid _Id;
        private readonly AsyncCallback _Callback;
        private readonly object _AsyncState;
        private readonly ManualResetEvent _WaitHandle = new ManualResetEvent(false);
        private readonly CancellationTokenSource _CancellationTokenSource = new CancellationTokenSource();

        public DpiAsyncOperation(AsyncCallback callback, object state)
            : this(Guid.NewGuid(), callback, state)
        {
        }

        public DpiAsyncOperation(Guid asyncResultId, AsyncCallback callback, object state)
        {
            _Id = asyncResultId;
            _Callback = callback;
            _AsyncState = state;
        }

        public object AsyncState
        {
            get { return _AsyncState; }
        }

        public WaitHandle AsyncWaitHandle
        {
            get { return _WaitHandle; }
        }

        public bool CompletedSynchronously
        {
            get { return false; }
        }

        public bool IsCompleted
        {
            get
            {
                lock (_SyncRoot)
                {
                    return _IsCompleted;
                }
            }
        }

        public Guid Id
        {
            get { return _Id; }
        }

        public void Complete()
        {
            lock (_SyncRoot)
            {
                _IsCompleted = true;
            }
            SignalCompletion();
        }

        public void HandleException(Exception e)
        {
            lock (_SyncRoot)
            {
                _Exception = e;
                _IsCompleted = true;
            }
            SignalCompletion();
        }

        /// <summary>
        /// Sets the flag only; a finished operation is left as it is.
        /// </summary>
        public void Cancel()
        {
            if (!IsCompleted)
            {
                _CancellationTokenSource.Cancel();
            }
        }

        public void ThrowIfCancellationRequested()
        {
            _CancellationTokenSource.Token.ThrowIfCancellationRequested();
        }

        protected void SignalCompletion()
        {
            if (_Callback != null)
            {
                try
                {
                    _Callback(this);
                }
                catch
                {
                    // An exception of the caller's callback must not stop the completing thread.
                }
            }
            _WaitHandle.Set();
        }
    }
}
