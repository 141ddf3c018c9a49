/*
 * Adds a typed result to AsyncOperation. Complete(T) stores the value and signals completion the
 * same way as the base class, and Result hands the value back once the operation is complete.
 */
using System;

namespace uDTM.Common
{
    public class AsyncOperation<T> : AsyncOperation
    {
        #region Member Variables

        T _Result;

        #endregion Member Variables

        #region Constructors

        public AsyncOperation(AsyncCallback cb, Object state)
            : base(cb, state)
        {
        }

        public AsyncOperation(Guid asyncResultId, AsyncCallback callback, Object state)
            : base(asyncResultId, callback, state)
        {
        }

        #endregion Constructors

        #region Properties

        public T Result
        {
            get
            {
                lock (_SyncRoot)
                {
                    // Reading before completion throws instead of blocking, so wait on
                    // AsyncWaitHandle first.
                    if (!_IsCompleted)
                    {
                        throw new InvalidOperationException("Result of asynchronous operation requested before completion");
                    }
                    else if (_Exception != null)
                    {
                        // A failure recorded by HandleException is rethrown to the reader in place
                        // of a result.
                        throw _Exception;
                    }
                    else
                    {
                        return _Result;
                    }
                }
            }
        }
        #endregion Properties

        #region Methods

        public void Complete(T result)
        {
            lock (_SyncRoot)
            {
                // The result and the flag are set together under the lock, before waiters are
                // woken, so a woken waiter always sees the value.
                _Result = result;
                _IsCompleted = true;
            }
            SignalCompletion();
        }
        #endregion
    }
}
