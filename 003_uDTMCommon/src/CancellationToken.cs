/*
 * Holds a one-way cancelled flag guarded by a lock. Cancel sets the flag, IsCancellationRequested
 * reads it, and ThrowIfCancellationRequested turns it into an AsyncOperationCancelledException
 * that the running code lets propagate to mark the operation as stopped.
 */
using System;

namespace uDTM.Common
{
    public class CancellationToken
    {
        #region Constructors

        public CancellationToken()
        {
            _CancellationRequestedLock = new Object();
        }

        #endregion Constructors

        #region Public Properties

        public bool IsCancellationRequested
        {
            get
            {
                lock (_CancellationRequestedLock)
                {
                    return _IsCancellationRequested;
                }
            }

            private set //this needs not be public
            {
                lock (_CancellationRequestedLock)
                {
                    _IsCancellationRequested = value;
                }
            }
        }

        #endregion Public Properties

        #region private members

        private Object _CancellationRequestedLock = null;

        private Boolean _IsCancellationRequested = false;

        #endregion private members

        #region Public Methods

        /// <summary>
        /// Calling it again leaves the flag true, so repeated cancels are harmless.
        /// </summary>
        public void Cancel()
        {
            IsCancellationRequested = true;
        }

        public void ThrowIfCancellationRequested()
        {
            //The client triggering cancellation will want to know whether his operation was successfully cancelled.
            //By throwing this type, the code knows that cancelling the operation completed successfully.
            if (IsCancellationRequested)
            {
                // Thrown with a fixed message. Callers tell a cancelled stop from a real failure
                // by this exception type.
                throw new AsyncOperationCancelledException("Operation cancelled");
            }
        }

        #endregion Public Methods
    }
}
