/*
 * Keeps a set of items, unique by name, and reads them all through the device in one request, in
 * the subscription's mode and priority. The results reach the subscribers of
 * DeviceSubscriptionEvent from the read's completion callback. Subscribe reads once here;
 * subclasses override it to read repeatedly. Dispose unsubscribes and drops the handlers and the
 * device, after which ReadItems does nothing.
 */
using System.Linq;
using uDPI.Common;
using uDPI.Core;
using uDPI.DataTypes;
using uDPI.Delegates;
using uDPI.Device;

namespace uDPI.Subscription
{
    /// <summary>
    /// Reads its items through its device once when subscribed, and raises
    /// DeviceSubscriptionEvent with the results.
    /// </summary>
    public class DeviceDataSubscription : IDeviceDataSubscription
    {
        protected IDeviceBase _Device = null;
        /// <summary>
        /// Its order is the order the items were added.
        /// </summary>
        private DpiList<ReadSpecifier> _Items = new DpiList<ReadSpecifier>();
        private DeviceSubscriptionEventDelegate _DeviceSubscriptionEvent = null;

        public DeviceDataSubscription(string name, IDeviceBase device)
        {
            Name = name;
            _Device = device;
            // New subscriptions read at Medium priority unless Priority is set.
            Priority = Priorities.Medium;
        }

        public string Name { get; private set; }

        public virtual uint SubscriptionInterval
        {
            get { return 0; }
        }

        public bool IsActive { get; protected set; }

        public Priorities Priority { get; set; }

        public OperationMode OperationMode { get; set; }

        public event DeviceSubscriptionEventDelegate DeviceSubscriptionEvent
        {
            add { _DeviceSubscriptionEvent += value; }
            remove { _DeviceSubscriptionEvent -= value; }
        }

        public virtual void Subscribe()
        {
            IsActive = true;
            ReadItems();
        }

        public virtual void Unsubscribe()
        {
            IsActive = false;
        }

        public void AddItem(ReadSpecifier item)
        {
            // Null items and names already present are skipped, so each name appears at most once.
            if (item != null && !ContainsItem(item.Name))
            {
                _Items.Add(item);
            }
        }

        public void AddItems(DpiList<ReadSpecifier> items)
        {
            items.ForEach(AddItem);
        }

        public void RemoveItem(string itemName)
        {
            _Items.RemoveAll(I => I.Name == itemName);
        }

        public bool ContainsItem(string itemName)
        {
            return _Items.Any(I => I.Name == itemName);
        }

        public DpiList<ReadSpecifier> GetItems()
        {
            // This is the live list itself: changes the caller makes to it change what the next
            // read asks for.
            return _Items;
        }

        public override string ToString()
        {
            return Name;
        }

        public void Dispose()
        {
            Unsubscribe();
            _DeviceSubscriptionEvent = null;
            _Device = null;
        }

        /// <summary>
        /// One read of all items in the subscription's mode and priority.
        /// </summary>
        protected void ReadItems()
        {
            // Copying the field lets a concurrent Dispose null it without this read failing part
            // way; with no items no request is made.
            IDeviceBase device = _Device;
            if (device == null || _Items.Count == 0)
            {
                return;
            }
            // The read works on a copy, so items added or removed during the read do not change
            // the request.
            DpiList<ReadSpecifier> items = new DpiList<ReadSpecifier>();
            items.AddRange(_Items);
            OperationContext context = new OperationContext() { OperationMode = OperationMode, Priority = Priority };
            device.Read(context, items, delegate(DpiList<ReadResult> response)
            {
                // The handler is copied before the null check, so a subscriber removed at the same
                // moment cannot cause a null call; after Dispose no subscriber is called.
                DeviceSubscriptionEventDelegate handler = _DeviceSubscriptionEvent;
                if (handler != null)
                {
                    handler(this, new ReadResultItemsEventArgs(response));
                }
            }, null, null);
        }
    }
}
