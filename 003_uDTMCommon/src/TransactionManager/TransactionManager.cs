/*
 * Base for a single-worker transaction queue. BeginTransactions wraps each request in a handler
 * and enqueues it under a lock. ProcessTransactionRequest loops on its calling thread until Stop,
 * taking one handler at a time, making it the current handler and calling ExecuteRequest. When
 * ExecuteRequest reports that it is handling the request, the loop blocks on an auto-reset event
 * until SignalTransactionEvent is called, so at most one transaction is in flight. Callers collect
 * results with EndTransaction, which waits up to the transaction timeout.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using uDTM.Common.DataContracts;

namespace uDTM.Common.TransactionManager
{
    public abstract class TransactionManager : ITransactionManager
    {
        #region protected data members

        /// <summary>
        /// Guards every access to _RequestQueue, which caller threads fill and the processing loop
        /// drains.
        /// </summary>
        protected object _RequestQueueLock = null;

        protected Queue<TransactionHandler> _RequestQueue;

        /// <summary>
        /// Checked only at the top of each loop pass, so a pass blocked in WaitForTransactionEvent
        /// doesn't see it.
        /// </summary>
        protected bool _StopRequests = false;

        protected string _CommunicationReference = string.Empty;

        protected ILogger _Log = null;

        /// <summary>
        /// The handler being executed. The loop sets it before ExecuteRequest, and it is protected
        /// so derived request and response handling can reach the request and response.
        /// </summary>
        protected TransactionHandler _CurrentRequestHandler = null;
        /// <summary>
        /// Auto-reset: one Set releases one WaitOne and then clears itself.
        /// </summary>
        private AutoResetEvent _TransactionEvent = null;
        #endregion protected data members

        /// <summary>
        /// Time in milliseconds that EndTransaction waits: 40,000 ms is 40 seconds.
        /// </summary>
        protected int _TransactionTimeout = 40000;

        protected string _ProtocolID = string.Empty;

        #region public members

        public TransactionManager(string communicationReference, ILogger log)
        {
            _Log = log;

            _CommunicationReference = communicationReference;

            _RequestQueue = new Queue<TransactionHandler>();

            _RequestQueueLock = new object();

            _TransactionEvent = new AutoResetEvent(false);
        }

        public void Dispose()
        {
            Dispose(true);
        }

        protected virtual void Dispose(bool isDisposable)
        {
            if (isDisposable)
            { // clean up managed resource
                AutoResetEvent transactionEvent = _TransactionEvent;
                _TransactionEvent = null;
                if (transactionEvent != null)
                {
                    transactionEvent.Close();
                }
            }
        }

        public virtual bool Stop()
        {
            // Only raises the flag, so the loop exits at its next check. The returned value is
            // always false.
            _StopRequests = true;
            return false;
        }

        public abstract bool Start();

        public virtual IAsyncResult BeginTransactions(TransactionRequest transactionRequest, AsyncCallback callback, Object asyncState)
        {
            if (transactionRequest == null)
            {
                throw new ArgumentNullException("argument transactionRequests is null");
            }

            // Each request gets its own handler and async result, and the result is returned
            // before any processing happens.
            TransactionHandler th = new TransactionHandler(transactionRequest, callback, asyncState, true);

            lock (_RequestQueueLock)
            {
                _RequestQueue.Enqueue(th);
            }

            return th.AsyncResultRef;
        }

        public virtual TransactionResponse EndTransaction(IAsyncResult asyncResult)
        {
            if (asyncResult == null)
            {
                throw new ArgumentNullException("Argument asyncResult  is null.");
            }

            if (!(asyncResult is AsyncOperation<TransactionResponse>))
            {
                throw new InvalidCastException("Argument asyncResult is not a TransactionAsyncOperation<IEnumerable<TransactionResponse> type.");
            }

            AsyncOperation<TransactionResponse> ao = (AsyncOperation<TransactionResponse>)asyncResult;

            // Waits at most the transaction timeout. The check below tells whether the operation
            // finished in that time.
            ao.AsyncWaitHandle.WaitOne(_TransactionTimeout);

            // Completion is forced only on timeout, so the caller's callback isn't queued a second
            // time. Result below then returns the stored value, or the default null after a
            // timeout, instead of throwing, while a stored exception is still rethrown.
            if (!ao.IsCompleted) ao.Complete();

            return ao.Result;
        }

        public virtual void CancelTransaction(IAsyncResult asyncResult)
        {
            if (asyncResult == null)
            {
                throw new ArgumentNullException("Argument asyncResult  is null.");
            }

            // Only an AsyncOperation<TransactionResponse>, the type BeginTransactions returns, is
            // accepted; any other result type raises InvalidCastException.
            if (!(asyncResult is AsyncOperation<TransactionResponse>))
            {
                throw new InvalidCastException("Argument asyncResult is not a TransactionAsyncOperation<TransactionResponse> type.");
            }

            AsyncOperation<TransactionResponse> ao = (AsyncOperation<TransactionResponse>)asyncResult;

            // Only sets the operation's cancellation flag, which takes effect when running code
            // calls ThrowIfCancellationRequested.
            ao.Cancel();
        }

        #endregion public members

        #region protected members

        protected void ProcessTransactionRequest()
        {
            while (!_StopRequests)
            {
                // Sleeps 1 ms per pass, so an empty queue isn't polled in a tight loop.
                Thread.Sleep(1);

                TransactionHandler th = null;

                lock (_RequestQueueLock)
                {
                    if (_RequestQueue.Count > 0)
                    {
                        // The handler is dequeued under the lock but executed outside it, so
                        // callers can keep enqueueing while it runs.
                        th = _RequestQueue.Dequeue();
                    }
                }

                if (th == null)
                {
                    continue;
                }

                _CurrentRequestHandler = th;

                // Reset before ExecuteRequest, not after. A stale Set from an earlier transaction
                // is cleared, while a Set from a response that arrives during ExecuteRequest stays
                // pending and lets the wait return at once.
                ResetTransactionEvent();

                bool handling = this.ExecuteRequest();

                // A false result means no response is awaited, so the next request is taken
                // straight away. A true result blocks this loop until SignalTransactionEvent is
                // called, with no timeout.
                if (handling)
                    //wait till response received
                    WaitForTransactionEvent();
            }//while notstop end
        }

        protected abstract bool ExecuteRequest();

        public abstract void HandleTransactionResponse(EventArgs responseEventArg);

        protected void ResetTransactionEvent()
        {
            if (_TransactionEvent != null)
            {
                _TransactionEvent.Reset();
            }
        }

        protected void WaitForTransactionEvent()
        {
            if (_TransactionEvent != null)
            {
                _TransactionEvent.WaitOne();
            }
        }

        protected void SignalTransactionEvent()
        {
            if (_TransactionEvent != null)
            {
                _TransactionEvent.Set();
            }
        }

        #endregion protected members
    }
}
