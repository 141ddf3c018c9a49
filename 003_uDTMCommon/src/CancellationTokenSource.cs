/*
 * Owns one CancellationToken, made at construction, and cancels it. The same token is returned
 * every time, so every holder sees the cancel.
 */
namespace uDTM.Common
{
    public class CancellationTokenSource
    {
        #region Public Properties

        public CancellationToken Token
        {
            get { return _Token; }
        }

        #endregion Public Properties

        #region private members

        private CancellationToken _Token = null;

        #endregion private members

        #region constructors

        public CancellationTokenSource()
        {
            _Token = new CancellationToken();
        }

        #endregion constructors

        #region Public methods

        /// <summary>
        /// Cancellation is one-way: the token has no way to clear the flag again.
        /// </summary>
        public void Cancel()
        {
            _Token.Cancel();
        }

        #endregion Public members
    }
}
