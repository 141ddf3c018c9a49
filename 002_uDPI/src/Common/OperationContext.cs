/*
 * Carries per-request settings for reads and writes: how many retries to allow, the priority, and
 * the OperationMode. The defaults are three retries, Medium priority, and Offline, because an
 * unset enum field holds zero.
 */
using uDPI.Core;

namespace uDPI.Common
{
    public class OperationContext
    {
        /// <summary>
        /// The setter does no checking, so zero or a negative count is stored as given.
        /// </summary>
        private int _NumberOfRetry = 3;
        private Priorities _priority = Priorities.Medium;
        private OperationMode _OperationMode;

        public int NumberOfRetry
        {
            set
            {
                _NumberOfRetry = value;
            }
            get
            {
                return _NumberOfRetry;
            }
        }

        public Priorities Priority
        {
            set
            {
                _priority = value;
            }
            get
            {
                return _priority;
            }
        }

        public OperationMode OperationMode
        {
            set
            {
                _OperationMode = value;
            }
            get
            {
                return _OperationMode;
            }
        }
    }
}
