/*
 * Reads on a timer: immediately on Subscribe, then once every interval seconds until Unsubscribe
 * or Dispose.
 */
using System.Threading;
using uDPI.Device;

namespace uDPI.Subscription
{
    /// <summary>
    /// A subscription that reads its items when subscribed and again every interval (in seconds)
    /// until it is unsubscribed.
    /// </summary>
    public class DeviceDataIntervalSubscription : DeviceDataSubscription
    {
        private readonly uint _Interval;
        private Timer _Timer = null;

        public DeviceDataIntervalSubscription(string name, IDeviceBase device, uint interval)
            : base(name, device)
        {
            _Interval = interval;
        }

        public override uint SubscriptionInterval
        {
            get { return _Interval; }
        }

        public override void Subscribe()
        {
            // Stopping any running timer first means subscribing twice replaces the timer rather
            // than adding a second one.
            Unsubscribe();
            IsActive = true;
            // Due time 0 fires the first read at once; the period is in milliseconds, so an
            // interval of 5 gives 5000 ms, and an interval of 0 disables repeating and reads just
            // once.
            _Timer = new Timer(delegate { ReadItems(); }, null, 0, _Interval * 1000);
        }

        public override void Unsubscribe()
        {
            base.Unsubscribe();
            if (_Timer != null)
            {
                _Timer.Dispose();
                _Timer = null;
            }
        }
    }
}
