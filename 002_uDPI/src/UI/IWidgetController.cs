using System.Collections.Generic;
using uDPI.Common;
using uDPI.Core;
using uDPI.Data;
using uDPI.Device;
using uDPI.DataTypes;
using uDPI.Localization;
using uDPI.Subscription;
using uDPI.Util;
using uDPI.UI;
using uDPI.Delegates;
using System;

namespace uDPI.UI
{
    /// <summary>
    /// The delegate that will be used when the Widget hot items are updated.
    /// </summary>
    public delegate void WidgetHotStateChangeDelegate();

    /// <summary>
    /// The delegate that will be used when the help label is changed.
    /// </summary>
    /// <param name="text">The new help label.</param>
    public delegate void HelpLabelChangedDelegate(string text);

    /// <summary>
    /// The delegate that will be used when the help text is changed.
    /// </summary>
    /// <param name="text">The new help text.</param>
    public delegate void HelpTextChangedDelegate(string text);

    /// <summary>
    /// Provides interface for the Client Device Manipulations.
    /// </summary>
    public interface IWidgetController : IDisposable
    {
        #region PROPERTIES

        /// <summary>
        /// Gets a value indicating whether the widget is active.
        /// </summary>
        bool IsActive { get; }

        /// <summary>
        /// Gets or sets the widget associated with this controller.
        /// </summary>
        IWidget Widget { get; set; }

        /// <summary>
        /// Gets a value indicating whether the widget has uncommitted changes.
        /// </summary>
        bool IsDirty { get; }

        /// <summary>
        /// Gets the name of the controller.
        /// </summary>
        string Name { get; }

        /// <summary>
        /// Gets or sets the control definition.
        /// </summary>
        ControlDefinition Definition { get; set; }

        /// <summary>
        /// Gets the bindable item collection.
        /// </summary>
        DataItemCollection BindableItemCollection { get; }

        /// <summary>
        /// Gets or sets a value indicating whether the widget items can be subscribed.
        /// </summary>
        bool IsSubscribable { get; set; }

        /// <summary>
        /// Gets the registered mediators.
        /// </summary>
        MediatorCollection MediatorCollection { get; }

        /// <summary>
        /// Gets or sets the device associated with this controller.
        /// </summary>
        IClientDevice Device { get; set; }

        /// <summary>
        /// Gets the resource provider.
        /// </summary>
        IResourceProvider ResourceProvider { get; }

        /// <summary>
        /// Gets the subscriptions of the widget.
        /// </summary>
        DeviceDataSubscriptionCollection WidgetSubscriptions { get; }

        #endregion

        #region METHODS

        /// <summary>
        /// Initializes the controller.
        /// </summary>
        /// <returns>true if the controller is successfully initialized, false otherwise.</returns>
        bool Initialize();

        /// <summary>
        /// Event triggered when the hot state of the widget is changed.
        /// </summary>
        event WidgetHotStateChangeDelegate WidgetHotStateChanged;

        /// <summary>
        /// Event triggered when the help label is changed.
        /// </summary>
        event HelpLabelChangedDelegate HelpLabelChanged;

        /// <summary>
        /// Event triggered when the help text is changed.
        /// </summary>
        event HelpTextChangedDelegate HelpTextChanged;

        /// <summary>
        /// Creates a subscription.
        /// </summary>
        /// <param name="name">Name of the subscription.</param>
        /// <param name="publishingInterval">The publishing interval.</param>
        /// <param name="subscriptionItems">The items to subscribe.</param>
        /// <param name="priority">The priority of the subscription.</param>
        /// <returns>The created subscription.</returns>
        IDeviceDataSubscription CreateSubscription(string name, uint publishingInterval, List<string> subscriptionItems, Priorities priority);

        /// <summary>
        /// Creates a subscription from its definition.
        /// </summary>
        /// <param name="subscriptionDefintion">The subscription definition.</param>
        /// <returns>The created subscription.</returns>
        IDeviceDataSubscription CreateSubscription(SubscriptionDefinition subscriptionDefintion);

        /// <summary>
        /// Removes the subscription.
        /// </summary>
        /// <param name="name">Name of specified subscription.</param>
        void RemoveSubscription(string name);

        /// <summary>
        /// Removes the subscription.
        /// </summary>
        /// <param name="subscription">Specified subscription.</param>
        void RemoveSubscription(IDeviceDataSubscription subscription);

        /// <summary>
        /// Removes all subscriptions.
        /// </summary>
        void RemoveAllSubscription();

        /// <summary>
        /// Pauses the subscription.
        /// </summary>
        /// <param name="name">Name of specified subscription.</param>
        void PauseSubscription(string name);

        /// <summary>
        /// Pauses the subscription.
        /// </summary>
        /// <param name="subscription">Specified subscription.</param>
        void PauseSubscription(IDeviceDataSubscription subscription);

        /// <summary>
        /// Pauses all subscriptions.
        /// </summary>
        void PauseAllSubscription();

        /// <summary>
        /// Resumes the subscription.
        /// </summary>
        /// <param name="name">Name of specified subscription.</param>
        void ResumeSubscription(string name);

        /// <summary>
        /// Resumes the subscription.
        /// </summary>
        /// <param name="subscription">Specified subscription.</param>
        void ResumeSubscription(IDeviceDataSubscription subscription);

        /// <summary>
        /// Resumes all subscriptions.
        /// </summary>
        void ResumeAllSubscription();

        /// <summary>
        /// Gets the subscription.
        /// </summary>
        /// <param name="name">Name of specified subscription.</param>
        /// <returns>The subscription with the requested name.</returns>
        IDeviceDataSubscription GetSubscription(string name);

        /// <summary>
        /// Subscribes sumbscription items associated with this widget.
        /// </summary>
        void Subscribe();

        /// <summary>
        /// Subscribes sumbscription items associated with this widget.
        /// </summary>
        /// <param name="name">Name of specified subscription.</param>
        void Subscribe(string name);

        /// <summary>
        /// Subscribes sumbscription items associated with this widget.
        /// </summary>
        /// <param name="subscription">Specified subscription.</param>
        void Subscribe(IDeviceDataSubscription subscription);

        /// <summary>
        /// Unsubscribe sumbscription items associated with this widget.
        /// </summary>
        void UnSubscribe();

        /// <summary>
        /// Unsubscribe sumbscription items associated with this widget.
        /// </summary>
        /// <param name="name">Name of specified subscription.</param>
        void UnSubscribe(string name);

        /// <summary>
        /// Unsubscribe sumbscription items associated with this widget.
        /// </summary>
        /// <param name="subscription">Specified subscription.</param>
        void UnSubscribe(IDeviceDataSubscription subscription);

        /// <summary>
        /// Executes an event handler associted with this widget.
        /// </summary>
        /// <param name="eventName">Name of the event to be executed.</param>
        bool ExecuteEvent(string eventName);

        /// <summary>
        /// Add the provided control to the widget.
        /// </summary>
        /// <param name="control">Control to be added to the widget.</param>
        void AddControl(IControl control);
        
        /// <summary>
        /// Add feature to the widget.
        /// </summary>
        /// <param name="feature">Feature to be added to the widget.</param>
        void AddFeature(string feature);

        /// <summary>
        /// Remove the provided control from the widget.
        /// </summary>
        /// <param name="control">Control to be removed from the widget.</param>
        void RemoveControl(IControl control);

        /// <summary>
        /// Gets the control.
        /// </summary>
        /// <param name="name">The name of the control.</param>
        /// <returns>Control with the requsested name.</returns>
        IControl GetControl(string name);

        /// <summary>
        /// Refresh the controls associated with the widget to render the latest control DataItem values.
        /// </summary>
        void RefreshControls();
        
        /// <summary>
        /// Refreshes the formatted value.
        /// </summary>
        void RefreshFormattedValue();

        /// <summary>
        /// Sets the hot item.
        /// </summary>
        /// <param name="itemName">The name of the item.</param>
        void SetHotItem(string itemName);

        /// <summary>
        /// Sets the hot items based on the provided collection of read results.
        /// </summary>
        /// <param name="itemCollection">The read result collection.</param>
        void SetHotItems(DpiList<ReadResult> itemCollection);

        /// <summary>
        /// Clears the hot item based on the provided item.
        /// </summary>
        /// <param name="itemName">The name of the item.</param>
        void ClearHotItem(string itemName);
       
        /// <summary>
        /// Clears the hot items based on the provided collection of read results.
        /// </summary>
        /// <param name="itemResultCollection">The item result collection.</param>
        void ClearHotItems(DpiList<ReadResult> itemResultCollection);

        /// <summary>
        /// Clears all the hot items.
        /// </summary>
        void ClearAllHotItems();

        /// <summary>
        /// Clears the invalid hot items.
        /// </summary>
        void ClearInvalidHotItems();


        /// <summary>
        /// Clears the hot items based on the provided collection of write results.
        /// </summary>
        /// <param name="itemResultCollection">The item result collection.</param>
        void ClearHotItems(DpiList<WriteResult> itemResultCollection);

        /// <summary>
        /// Gets the item value for the provided dpi item.
        /// </summary>
        /// <param name="itemName">The item.</param>
        /// <returns>DpiItemValue.</returns>
        WriteSpecifier GetItemValue(string itemName);

        /// <summary>
        /// Gets the data item.
        /// </summary>
        /// <param name="itemName">Name of the item.</param>
        /// <returns>The data item.</returns>
        IDataItem GetItem(string itemName);

        /// <summary>
        /// Function to clear the control collection.
        /// </summary>
        void ClearControlDictionary();

        /// <summary>
        /// Gets the hot items.
        /// </summary>
        /// <returns>Dictionary collection.</returns>
        DpiList<WriteSpecifier> GetHotItems();
                                             
        /// <summary>
        /// Determines whether [is in valid hot items exist].
        /// </summary>
        /// <returns>true if [is in valid hot items exist], false, otherwise.</returns>
        bool IsInValidHotItemsExist();

        /// <summary>
        /// Gets the hot items by source.
        /// </summary>
        /// <param name="source">The source.</param>
        /// <returns>DpiItemValueCollection.</returns>
        DpiList<WriteSpecifier> GetHotItemsBySource(string source);

        /// <summary>
        /// Refreshes the widget items for different operation mode.
        /// </summary>
        void RefreshWidgetItems();

        /// <summary>
        /// Functionality provided to write an item asynchronously.
        /// </summary>
        /// <param name="context">The operation context.</param>
        /// <param name="itemsToWrite">The items to write.</param>
        /// <param name="deviceWritecallback">The device writecallback.</param>
        /// <returns>IAsyncResult.</returns>
        IAsyncResult WriteAsync(OperationContext context, DpiList<WriteSpecifier> itemsToWrite, DeviceWriteCallback deviceWritecallback);

        /// <summary>
        /// Functionality provided to read an item asynchronously.
        /// </summary>
        /// <param name="context">The operation context.</param>
        /// <param name="itemsToRead">The items to read.</param>
        /// <param name="deviceReadcallback">The device readcallback.</param>
        /// <returns>IAsyncResult.</returns>
        IAsyncResult ReadAsync(OperationContext context, DpiList<ReadSpecifier> itemsToRead, DeviceReadCallback deviceReadcallback);

        
        /// <summary>
        /// Writes all the hot items.
        /// </summary>
        /// <param name="callback">The callback to be invoked after write completes.</param>
        /// <param name="priority">The priority of request.</param>
        /// <returns><image url="$(ProjectDir)/Documentation/IAsyncResult.png"/></returns>
        IAsyncResult WriteHotItemsAsync(Priorities priority, DeviceWriteCallback callback = null);

        /// <summary>
        /// Gets the value.
        /// </summary>
        /// <param name="itemName">Name of the item.</param>
        /// <returns>The value of the item.</returns>
        object GetValue(string itemName);

        /// <summary>
        /// Sets the value.
        /// </summary>
        /// <param name="name">Name of the item.</param>
        /// <param name="value">The value.</param>
        void SetValue(string name, object value);

        /// <summary>
        /// Sets the value as entered by the user.
        /// </summary>
        /// <param name="name">Name of the item.</param>
        /// <param name="value">The value.</param>
        void SetUserValue(string name, object value);

        /// <summary>
        /// Gets or creates the bindable data item.
        /// </summary>
        /// <param name="dataItemName">Name of the data item.</param>
        /// <returns>The bindable data item.</returns>
        IDataItem GetOrCreateBindableDataItem(string dataItemName);

        /// <summary>
        /// Determines whether the item exists.
        /// </summary>
        /// <param name="itemName">Name of the item.</param>
        /// <returns>true if the item exists, false otherwise.</returns>
        bool IsItemExists(string itemName);

        /// <summary>
        /// Stores an object with the specified key.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <param name="value">The object to store.</param>
        void SetObject(string key, object value);

        /// <summary>
        /// Gets the object stored with the specified key.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <returns>The stored object.</returns>
        object GetObject(string key);

        /// <summary>
        /// Shows the help text of a control.
        /// </summary>
        /// <param name="text">The help text.</param>
        void ShowControlHelp(string text);

        /// <summary>
        /// Shows the help label of a control.
        /// </summary>
        /// <param name="text">The help label.</param>
        void ShowControlLabel(string text);

        /// <summary>
        /// Closes the widget.
        /// </summary>
        void Close();

        /// <summary>
        /// Cancels the pending requests.
        /// </summary>
        void CancelRequests();

        /// <summary>
        /// Cancels any changes that were not committed.
        /// </summary>
        void CancelChanges();

        /// <summary>
        /// Handles the error warning messages.
        /// </summary>
        /// <param name="readResponse">The read response.</param>
        /// <returns><image url="$(ProjectDir)/Documentation/GenericTrueFalse.png"/></returns>
        bool HandleErrorWarningMessages(DpiList<ReadResult> readResponse);
        bool HandleErrorWarningMessages(DpiList<WriteResult> writeResponse);

        /// <summary>
        /// Called when [widget hot state changed].
        /// </summary>
        void OnWidgetHotStateChanged();

        /// <summary>
        /// Activate the widget work flow.
        /// </summary>
        void Activate();

        /// <summary>
        /// Deactivates the widget work flow.
        /// </summary>
        void Deactivate();

        /// <summary>
        /// Registers the mediator.
        /// </summary>
        /// <param name="mediator">The mediator.</param>
        void RegisterMediator(IWidgetMediator mediator);

        /// <summary>
        /// Unregisters the mediator.
        /// </summary>
        /// <param name="mediator">The mediator.</param>
        void UnRegisterMediator(IWidgetMediator mediator);

        /// <summary>
        /// Enables the control.
        /// </summary>
        /// <param name="controlName">Name of the control.</param>
        void EnableControl(string controlName);
        void DisableControl(string controlName);
        void ShowControl(string controlName);
        void HideControl(string controlName);

        void EnableControls(string[] controls);
        void DisableControls(string[] controls);

        void ShowControls(string[] controls);
        void HideControls(string[] controls);
        #endregion
    }
}
