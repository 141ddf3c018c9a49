/*
 * Implements IAsyncResult for work that another party completes. Complete or HandleException marks
 * the operation done, sets a manual-reset wait handle that stays signalled for every waiter, and
 * queues the callback on the thread pool. State reads take _SyncRoot. Cancellation is cooperative:
 * Cancel sets a flag on the operation's own token, and the running code must call
 * ThrowIfCancellationRequested to stop.
 */
using System;
using System.Threading;

namespace uDTM.Common
{
    public class AsyncOperation : IAsyncResult, IDisposable
    {
        #region Member Variables

        /// <summary>
        /// TransactionHandler.HandleCancel matches against this id, and Job supplies its job id
        /// here. Otherwise each instance gets a new one.
        /// </summary>
        protected readonly Guid _AsyncResultId;
        protected readonly AsyncCallback _Callback;
        /// <summary>
        /// Manual-reset, so once set it stays signalled and later waiters return immediately.
        /// </summary>
        protected readonly ManualResetEvent _WaitHandle;
        protected readonly Object _AsyncState;
        protected readonly Object _SyncRoot;
        protected Boolean _IsCompleted;
        protected Boolean _CompletedSynchronously;
        protected Exception _Exception;
        protected CancellationTokenSource _CancellationTokenSrc = null;

        #endregion Member Variables

        #region Constructors

        public AsyncOperation(AsyncCallback callback, Object state)
        {
            _Callback = callback;
            _AsyncState = state;
            _IsCompleted = false;
            _WaitHandle = new ManualResetEvent(false);
            _SyncRoot = new Object();
            _AsyncResultId = Guid.NewGuid();
            _CancellationTokenSrc = new CancellationTokenSource();
        }

        /// <summary>
        /// Lets the caller choose the id, so the operation and its owner can share one identifier.
        /// </summary>
        public AsyncOperation(Guid asyncResultId, AsyncCallback callback, Object state)
        {
            _Callback = callback;
            _AsyncState = state;
            _IsCompleted = false;
            _WaitHandle = new ManualResetEvent(false);
            _SyncRoot = new Object();
            _AsyncResultId = asyncResultId;
            _CancellationTokenSrc = new CancellationTokenSource();
        }
        #endregion

        #region IAsyncResult Members

        public Object AsyncState
        {
            get { return _AsyncState; }
        }

        public System.Threading.WaitHandle AsyncWaitHandle
        {
            get { return _WaitHandle; }
        }

        public Boolean CompletedSynchronously
        {
            get
            {
                lock (_SyncRoot)
                {
                    return _CompletedSynchronously;
                }
            }
            protected set
            {
                _CompletedSynchronously = value;
            }
        }

        public Boolean IsCompleted
        {
            get
            {
                lock (_SyncRoot)
                {
                    return _IsCompleted;
                }
            }
        }
        #endregion

        #region IDisposable Members

        public void Dispose()
        {
            Dispose(true);
        }

        protected virtual void Dispose(Boolean disposing)
        {
            if (disposing)
            {
                lock (_SyncRoot)
                {
                    if (_WaitHandle != null)
                    {
                        // Closes the wait handle. Dispose only after all waiting and completion,
                        // because a closed handle throws ObjectDisposedException on Set or
                        // WaitOne.
                        _WaitHandle.Close();
                        ((IDisposable)_WaitHandle).Dispose();
                    }
                }
            }
        }
        #endregion

        #region Properties

        public Exception Exception
        {
            get
            {
                lock (_SyncRoot)
                {
                    return _Exception;
                }
            }
        }

        public Guid Id
        {
            get { return _AsyncResultId; }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Marks completion without a result, so the generic Result returns its default.
        /// </summary>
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
            // The exception and the completed flag change together under the lock, so no reader
            // sees one without the other.
            lock (_SyncRoot)
            {
                _Exception = e;
                _IsCompleted = true;
            }
            SignalCompletion();
        }

        /// <summary>
        /// Called after the lock is released, so waiters and the callback never run while _SyncRoot
        /// is held.
        /// </summary>
        protected void SignalCompletion()
        {
            _WaitHandle.Set();
            // The callback runs on a pool thread, never on the thread that completed the
            // operation.
            ThreadPool.QueueUserWorkItem(new WaitCallback(InvokeCallback));
        }

        protected void InvokeCallback(Object state)
        {
            if (_Callback != null)
            {
                try
                {
                    _Callback(this);
                }
                catch
                {
                    // Handle exception in client code... caller thread not effected.
                }
            }
        }

        public void Cancel()
        {
            // Cancelling a finished operation does nothing. Otherwise the flag is set, and the
            // work continues until its code checks the flag.
            if (IsCompleted == false)
                _CancellationTokenSrc.Token.Cancel();
        }

        /// <summary>
        /// Throws AsyncOperationCancelledException after Cancel, which lets the running code
        /// unwind. Does nothing when no token source exists.
        /// </summary>
        public void ThrowIfCancellationRequested()
        {
            if (_CancellationTokenSrc != null)
            {
                _CancellationTokenSrc.Token.ThrowIfCancellationRequested();
            }
        }
        #endregion
    }
}
