using System.Collections.ObjectModel;

namespace uDPI.Subscription
{
    /// <summary>
    /// The subscriptions a widget holds.
    /// </summary>
    public class DeviceDataSubscriptionCollection : Collection<IDeviceDataSubscription>
    {
    }
}
