using System;
using uDPI.Common;
using uDPI.Core;
using uDPI.DataTypes;
using uDPI.Delegates;

namespace uDPI.Subscription
{
    /// <summary>
    /// Interface for the DeviceDataSubscription.
    /// </summary>
    public interface IDeviceDataSubscription : IDisposable
    {
        /// <summary>
        /// Gets the name.
        /// </summary>
        /// <value>The name.</value>
        string Name { get;  }

        /// <summary>
        /// Gets the subscription interval.
        /// </summary>
        /// <value>The subscription interval.</value>
        uint SubscriptionInterval { get; }

        /// <summary>
        /// Gets a value indicating whether this instance is active. True if it is active, false otherwise.
        /// </summary>
        /// <value><c>true</c> if this instance is active; otherwise, <c>false</c>.</value>
        bool IsActive { get; }

        /// <summary>
        /// Gets or sets the priority.
        /// </summary>
        /// <value>The priority.</value>
        Priorities Priority { get; set; }

        /// <summary>
        /// Gets or sets the subscription operation mode.
        /// </summary>
        /// <value>
        /// The operation mode.
        /// </value>
        OperationMode OperationMode { get; set; }

        #region METHODS
        /// <summary>
        /// Subscribe to a device.
        /// </summary>
        void Subscribe();

        /// <summary>
        /// Unsubscribe the specified subscription.
        /// </summary>
        void Unsubscribe();

        /// <summary>
        /// Adds the item to the list.
        /// </summary>
        /// <param name="item">The item.</param>
        void AddItem(ReadSpecifier item);

        /// <summary>
        /// Adds the items to the subscripton list.
        /// </summary>
        /// <param name="items">Item to be added.</param>
        void AddItems(DpiList<ReadSpecifier> items);

         /// <summary>
        /// Removes the item from the list.
        /// </summary>
        /// <param name="itemName">Item to be removed.</param>
        void RemoveItem(string itemName);

        /// <summary>
        /// Checks whether the item is present in the list or not.
        /// </summary>
        /// <param name="itemName">Item to be checked.</param>
        /// <returns>True if the item name is present, false otherwise.</returns>
        bool ContainsItem(string itemName);

        /// <summary>
        /// Event occured when DeviceSubscription was reported
        /// </summary>
        event DeviceSubscriptionEventDelegate DeviceSubscriptionEvent;
        string ToString();
        #endregion

        /// <summary>
        /// Gets all the items associated with this subscription.
        /// </summary>
        /// <returns>Collection of items associated this subscription.</returns>
        DpiList<ReadSpecifier> GetItems();
    }
}
