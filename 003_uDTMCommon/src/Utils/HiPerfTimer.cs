/*
 * Measures time with the Windows high-resolution performance counter. Start(int) records the
 * current count and an expiry count, and IsExpired compares the live count against that expiry.
 * After Stop, or before any Start, IsExpired is true.
 */
namespace uDTM.Common.Utils
{
    public class HiPerfTimer
    {
        #region Member Variables

        private bool _TimerSet = false;
        /// <summary>
        /// Counts are in performance-counter ticks. _Frequency is ticks per second, read once in
        /// the constructor.
        /// </summary>
        private long _StartTime, _ExpiryTime, _Frequency;
        #endregion

        #region Imports
        [System.Runtime.InteropServices.DllImport("Kernel32.dll")]
        private static extern bool QueryPerformanceCounter(out long lpPerformanceCount);

        [System.Runtime.InteropServices.DllImport("Kernel32.dll")]
        private static extern bool QueryPerformanceFrequency(out long lpFrequency);
        #endregion

        #region Constructors

        public HiPerfTimer()
        {
            _StartTime = 0;
            if (!QueryPerformanceFrequency(out _Frequency))
            {
                // A Win32Exception built without arguments takes the last Win32 error. It is
                // raised when the counter frequency can't be read.
                throw new System.ComponentModel.Win32Exception();
            }
        }

        #endregion

        #region Public Members

        public void Start()
        {
            //To prevent Server from Loading the CPU
            System.Threading.Thread.Sleep(0);
            // Start() sets only the start count, so _ExpiryTime keeps whatever an earlier
            // Start(int) set, or zero.
            QueryPerformanceCounter(out _StartTime);
            _TimerSet = true;
        }

        public void Stop()
        {
            _TimerSet = false;
        }

        public void Start(int milliSeconds)
        {
            QueryPerformanceCounter(out _StartTime);
            // Converts milliseconds to ticks, multiplying before dividing to keep precision. At
            // 10,000,000 ticks per second, 250 ms gives 10,000,000 * 250 / 1000 = 2,500,000 ticks
            // past the start.
            _ExpiryTime = _StartTime + _Frequency * milliSeconds / 1000;
            _TimerSet = true;
        }

        public bool IsExpired
        {
            get
            {
                if (!_TimerSet) return true;
                long endTime;
                QueryPerformanceCounter(out endTime);
                // The timer counts as expired once the current count reaches the expiry count, so
                // a zero-millisecond timer is expired at the first check.
                if (_ExpiryTime > endTime)
                {
                    return false;
                }
                else
                    return true;
            }
        }
        #endregion
    }
}
