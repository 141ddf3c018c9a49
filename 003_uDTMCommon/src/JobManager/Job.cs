/*
 * Defines Job, the base for background work that a job manager runs. Begin creates an
 * AsyncOperation<object> carrying the job id and starts Execute on a thread-pool thread through an
 * asynchronous delegate. Cancel and ThrowIfCancellationRequested reach that operation's token, and
 * End blocks on its wait handle and rethrows any recorded exception. Begin only starts Execute:
 * the handle is set only when the operation held in _AsyncResult is completed.
 */
using System;

namespace uDTM.Common.JobManager
{
    /// <summary>
    /// Task Abstraction.
    /// </summary>
    public abstract class Job : IDisposable
    {
        #region Member Variables

        /// <summary>
        /// The key the manager stores the job under. RefreshJobId replaces it.
        /// </summary>
        protected Guid _JobId;

        /// <summary>
        /// Null until Begin runs, and null again after Dispose. While it is null, Cancel, End and
        /// ThrowIfCancellationRequested do nothing.
        /// </summary>
        protected IAsyncResult _AsyncResult = null;

        /// <summary>
        /// The manager passed at construction, exposed to derived classes through the JobManager
        /// property.
        /// </summary>
        private IJobManager _JobManager = null;

        #endregion Member Variables

        #region Constructors

        /// <summary>
        /// Job base constructors. Derived classes must call this.
        /// </summary>
        public Job(IJobManager jobManager)
        {
            _JobManager = jobManager;
            // Each job starts with a fresh id. The other constructor takes the id from its caller
            // instead.
            _JobId = Guid.NewGuid();
            _AsyncResult = null;
        }

        /// <summary>
        /// Job base constructors. Derived classes must call this.
        /// </summary>
        public Job(Guid jobId, IJobManager jobManager)
        {
            _JobManager = jobManager;
            _JobId = jobId;
            _AsyncResult = null;
        }

        #endregion Constructors

        #region Public Methods

        /// <summary>
        /// Derived classes to do their work.
        /// </summary>
        protected abstract void Execute();
        #endregion

        #region IDisposable Members

        public void Dispose()
        {
            Dispose(true);
        }

        /// <summary>
        /// Derived classes can override to add dispose support.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            // Drops the reference to the async result, so a later End returns at once.
            if (disposing)
            {
                _AsyncResult = null;
            }
        }
        #endregion

        #region Public Properties

        public Guid JobId
        {
            get { return _JobId; }
        }

        protected IJobManager JobManager
        {
            get { return _JobManager; }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Assigns a new job id.
        /// </summary>
        public void RefreshJobId()
        {
            // Changes the id on this object only. A manager table still keyed by the old id keeps
            // that key.
            _JobId = Guid.NewGuid();
        }

        /// <summary>
        /// Delegate used to run Execute asynchronously.
        /// </summary>
        internal delegate void JobDelegate();

        /// <summary>
        /// Derived classes can override to provide extra functionality
        /// if necessary.
        /// </summary>
        public virtual IAsyncResult Begin(AsyncCallback callback, object asyncState)
        {
            // The operation's id is the job id, so the operation and the job share one identifier.
            // A second Begin replaces the previous operation.
            AsyncOperation<object> ao = new AsyncOperation<object>(_JobId, callback, asyncState);
            _AsyncResult = ao;
            JobDelegate d = new JobDelegate(Execute);
            // BeginInvoke queues Execute to the thread pool and returns at once. The callback
            // passed to Begin goes to the operation, not to the delegate. An exception that
            // Execute throws fails the operation, so End rethrows it instead of waiting forever.
            d.BeginInvoke(ar => { try { d.EndInvoke(ar); } catch (Exception e) { ao.HandleException(e); } }, null);
            return _AsyncResult;
        }

        /// <summary>
        /// Derived classes can override to provide extra functionality
        /// if necessary.
        /// </summary>
        public virtual void Cancel()
        {
            // The is test is false for null, so calling Cancel before Begin does nothing.
            if (_AsyncResult is AsyncOperation)
            {
                (_AsyncResult as AsyncOperation).Cancel();
            }
        }
        /// <summary>
        /// Throws if cancellation of the running operation was requested.
        /// </summary>
        public void ThrowIfCancellationRequested()
        {
            // Throws AsyncOperationCancelledException once Cancel has reached the operation. Does
            // nothing before Begin or after Dispose.
            if (_AsyncResult is AsyncOperation)
            {
                (_AsyncResult as AsyncOperation).ThrowIfCancellationRequested();
            }
        }

        /// <summary>
        /// Derived classes can override to provide extra functionality
        /// if necessary.
        /// </summary>
        public virtual void End()
        {
            // A job that was never begun, or is already disposed, ends at once with no error.
            if (_AsyncResult == null)
            {
                return;
            }

            // Waits with no timeout, so this call never returns if the operation is never
            // completed.
            if (!_AsyncResult.IsCompleted)
            {
                _AsyncResult.AsyncWaitHandle.WaitOne();
            }
            AsyncOperation ao = _AsyncResult as AsyncOperation;
            // A failure recorded with HandleException is rethrown to the caller of End.
            if (ao.Exception != null)
            {
                throw ao.Exception;
            }
        }

        /// <summary>
        /// Derived classes can override to provide extra functionality
        /// if necessary.
        /// </summary>
        public virtual object EndWithResult()
        {
            // Calls End first, so this blocks until completion and rethrows any recorded exception
            // before a result is read.
            End();
            // Gives the value stored by Complete(object), or null when the operation was completed
            // with Complete().
            if (_AsyncResult is AsyncOperation<object>)
            {
                return (_AsyncResult as AsyncOperation<object>).Result;
            }
            return null;
        }

        /// <summary>
        /// Derived classes can override to provide extra functionality
        /// if necessary.
        /// </summary>
        public virtual void NotifyProgress(object progressInfo)
        {
        }

        /// <summary>
        /// To be implemented by derived class.
        /// </summary>
        public virtual void PerformSyncRequest()
        {
        }
        /// <summary>
        /// To be implemented by derived class.
        /// </summary>
        public virtual object PerformSyncRequestWithResult()
        {
            // Returns null unless overridden, and PerformSyncRequest likewise does nothing.
            // JobManager's sync methods call these on the caller's thread.
            return null;
        }
        #endregion
    }
}
