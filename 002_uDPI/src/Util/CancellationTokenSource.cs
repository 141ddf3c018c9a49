namespace uDPI.Util
{
    /// <summary>
    /// Stand-in for .Net 4.0 CancellationTokenSource class.
    /// </summary>
    public class CancellationTokenSource
    {
        public CancellationToken Token { get{return _Token;} } 
        private CancellationToken _Token = null;

        public CancellationTokenSource()
        {
            _Token = new CancellationToken();
        }

        /// <summary>
        /// Cancels the operation
        /// </summary>
        public void Cancel()
        {
            _Token.Cancel();
        }
    }
}
