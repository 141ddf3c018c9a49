/*
 * Ties one queued transaction request to the asynchronous result handed back to its caller.
 * TransactionResponse must be set before HandleResponse, which completes that result with it and
 * wakes any waiter. HandleCancel only raises a flag that processing code has to check.
 */
using System;
using uDTM.Common.DataContracts;

namespace uDTM.Common.TransactionManager
{
    public class TransactionHandler : IDisposable
    {
        #region public properties

        public bool IsCancelTriggered { get; private set; }

        public IAsyncResult AsyncResultRef { get; private set; }

        public AsyncCallback AsyncCallback { get; set; }

        public Object AsyncState { get; private set; }

        public TransactionRequest TransactionRequest { get; private set; }

        public int NumberOfExecutedTransactions { get; set; }

        public int NumberOfRetry { get; set; }

        public TransactionResponse TransactionResponse { get; set; }
        #endregion public properties

        #region constructors

        public TransactionHandler(TransactionRequest transactionRequest, AsyncCallback cb, object state, bool isCancellable = false)
        {
            TransactionRequest = transactionRequest;

            // The async result carries the caller's callback and state. Its generic type,
            // AsyncOperation<TransactionResponse>, is what EndTransaction checks for.
            AsyncResultRef = new AsyncOperation<TransactionResponse>(cb, state);
        }
        #endregion constructors

        #region public members

        public virtual void HandleCancel(Guid asyncResultId)
        {
            // Cancel requests for other operations are ignored. Only a matching id raises the
            // flag, and nothing is stopped here.
            if (asyncResultId == (AsyncResultRef as AsyncOperation).Id)
            {
                IsCancelTriggered = true;
            }
        }

        /// <summary>
        /// Completes with whatever TransactionResponse holds at that moment, or null if it was
        /// never set.
        /// </summary>
        public void HandleResponse()
        {
            (AsyncResultRef as AsyncOperation<TransactionResponse>).Complete(TransactionResponse);
        }

        public virtual void Dispose()
        {
        }
        #endregion public members

        #region protected members

        /// <summary>
        /// Stores the exception on the async result and marks it complete, so a later Result read
        /// rethrows it.
        /// </summary>
        protected virtual void HandleException(Exception ex)
        {
            (AsyncResultRef as AsyncOperation).HandleException(ex);
        }

        #endregion protected members
    }
}
