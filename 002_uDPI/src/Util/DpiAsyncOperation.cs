/*
 * Adds a typed result to the inherited asynchronous operation. Complete stores the value and marks
 * the operation done under the inherited _SyncRoot lock, then signals completion after leaving the
 * lock. Result reads the value back under the same lock.
 */
using System;

namespace uDPI.Util
{
    /// <summary>
    /// Generic DpiAsyncOperation class. Provided so IAsyncResult can be specialized for specific use cases.
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public class DpiAsyncOperation<T> : DpiAsyncOperation
    {
        private T _Result;
        public DpiAsyncOperation(AsyncCallback cb, Object state) : base(cb, state) {}

        public DpiAsyncOperation(Guid asyncResultId, AsyncCallback callback, Object state)
            : base(asyncResultId, callback, state) {}

        /// <summary>
        /// Reading this before Complete throws InvalidOperationException. If an exception was
        /// stored on the operation, it is rethrown here instead of returning the value.
        /// </summary>
        public T Result
        {
            get
            {
                lock (_SyncRoot)
                {
                    if (!_IsCompleted)
                    {
                        throw new InvalidOperationException("Result of asynchronous operation requested before completion");
                    }

                    if (null != _Exception)
                    {
                        throw _Exception;
                    }
                    return _Result;
                }
            }
        }

        public void Complete(T result)
        {
            lock (_SyncRoot)
            {
                _Result = result;
                _IsCompleted = true;
            }
            SignalCompletion();
        }
    }
}
