/*
 * Builds IFormatter instances from the children of the device configuration's "formatterSection",
 * keyed by definition name, and formats values through them, falling back to the value's ToString
 * when no formatter matches. Subscribe and SubscribeAll merge the read specifiers of several
 * formatters into one device subscription. Responses are split back per formatter by item name and
 * pushed in through UpdateValues. Changes reported by any formatter are relayed as
 * FormatterValueChanged, and each response to a SubscribeAll read raises FormattersReadComplete.
 * Initialize must run before formatting or subscribing, because the shared formatter dictionary
 * starts empty, and Dispose unhooks and releases the formatters and the subscriptions tracked in
 * the map.
 */
namespace uDPI.Formatters
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using uDPI.Common;
    using uDPI.Configuration;
    using uDPI.Core;
    using uDPI.DataTypes;
    using uDPI.Device;
    using uDPI.Delegates;
    using uDPI.Log;
    using uDPI.Subscription;
    using uDPI.UI;

    /// <summary>
    /// Implementing <see cref="IFormatterManager"/>
    /// </summary>
    public class FormatterManager : IFormatterManager, IDisposable
    {
        #region Events

        /// <summary>
        /// To get the notification if formatter object reads all items synchronously
        /// </summary>
        public event FormattersReadCompleteDelegate FormattersReadComplete
        {
            // Custom accessors keep handlers in a private delegate field, so the class can
            // null-check that field and invoke it directly whenever it relays a notification.
            add { _FormatterReadComplete += value; }
            remove { _FormatterReadComplete -= value; }
        }

        /// <summary> 
        /// Fires this event when any change occurs for any formatter values.
        /// </summary>
        public event FormatterValueChangedDelegate FormatterValueChanged
        {
            // Handlers are stored in a private field for the same reason, so
            // OnFormatterValueChanged and Subscribe can raise the event only when someone is
            // listening.
            add { _FormatterValueChanged += value; }
            remove { _FormatterValueChanged -= value; }
        }

        /// <summary>
        /// Event to notify the formatters has read complete asynchronously
        /// </summary>
        private FormattersReadCompleteDelegate _FormatterReadComplete;

        /// <summary> 
        /// Variable for type FormatterValueChangedDelegate to notify the folass members on value change event
        /// </summary>
        private FormatterValueChangedDelegate _FormatterValueChanged;
        #endregion Events

        /// <summary>
        /// private memeber varibale of type IDeviceBase to store the pointer of IDeviceBase interface type object which
        /// needs to be passed on to the AttributeCollection members
        /// </summary>
        private IDeviceBase _Device = null;

        /// <summary>
        /// private varibale of type ILogger to hold the pointer of ILogger interface type object
        /// </summary>
        private ILogger _Log = null;

        /// <summary>
        /// variable of type Dictionary to hold the collection of Formatters used in the form
        /// </summary>
        private Dictionary<string, IFormatter> _FormatterDictionary = null;

        /// <summary>
        /// Holds the subscription identifier and the subscription
        /// </summary>
        private Dictionary<string, IDeviceDataSubscription> _SubscriptionMap = null;

        /// <summary>
        /// Intialize the object of FormatterManager class
        /// </summary>
        /// <param name="device"> cannot be null </param>
        /// <param name="logger"> can be null</param>
        public FormatterManager(IDeviceBase device, ILogger logger)
        {
            //// Set the Logger pointer to class member
            this._Log = logger;

            //// Set the DeviceBase pointer to class member
            this._Device = device;

            // Both maps use the default string comparer, so formatter names and subscription ids
            // are exact, case-sensitive keys; Dispose later sets both to null, and other methods
            // test for that.
            this._FormatterDictionary = new Dictionary<string, IFormatter>();
            this._SubscriptionMap = new Dictionary<string, IDeviceDataSubscription>();
        }

        /// <summary>
        /// To initialize the formatter
        /// </summary>
        /// <returns> true if initializing formatter sucessfull! otherwise false</returns>
        public bool Initialize()
        {
            bool initialized = true;

            // The configuration is read from the device, so no formatter can be built unless both
            // the device and its FDADeviceConfiguration are present.
            if (this._Device == null || this._Device.FDADeviceConfiguration == null)
            {
                this._Log?.Error("FormatterManager :: InitializeFormatters : Failed to initialize Formatter, FDADeviceConfiguration pointer is null", LogType.Application);
                return false;
            }

            //// Gets the formatter definitions from the formatter section
            Section formatterConfiguration = this._Device.FDADeviceConfiguration.GetSection("formatterSection");
            // A missing section leaves the dictionary empty, so every later lookup by name logs an
            // error and returns null.
            if (formatterConfiguration == null)
            {
                this._Log?.Error("FormatterManager :: InitializeFormatters : Failed to initialize Formatter, error getting formatter or not defined", LogType.Application);
                return initialized;
            }

            // Definitions are handled in section order, which decides which entry keeps a name
            // when the same name appears twice.
            foreach (FormatterDefinition formatterDefinition in formatterConfiguration.Children)
            {
                if (formatterDefinition == null)
                {
                    // A null child is logged at Info level and skipped, and it does not affect the
                    // overall result.
                    this._Log?.Info("FormatterManager :: InitializeFormatters : Failed to initialize a formatter, formatter Definition in null", LogType.Application);
                    continue;
                }

                // A name already in the dictionary is skipped, so the first definition with that
                // name wins and a repeated Initialize does not rebuild formatters that already
                // exist.
                if (this._FormatterDictionary.ContainsKey(formatterDefinition.Name))
                {
                    continue;
                }

                //// Create the individual formatter from formatter definition
                initialized &= this.CreateFormatter(formatterDefinition);
            }

            // When the loop runs, the result is true only if every attempted CreateFormatter
            // succeeded; for example, if two of three types load, the result is false, yet the two
            // created formatters stay registered and usable.
            return initialized;
        }

        /// <summary>
        /// To create the formatter object from the formatter definition
        /// </summary>
        /// <param name="definition">cannot be null if so will log a error and return false</param>
        /// <returns>true if successfully created the formatter otherwise false</returns>
        private bool CreateFormatter(FormatterDefinition definition)
        {
            // created stays false on every early exit, so only the final path that registers the
            // formatter reports success.
            bool created = false;
            IFormatter formatter = null;

            //// Throw error when type loader is null
            if (this._Device == null || this._Device.TypeLoader == null)
            {
                // The log message reads definition.Name, so the caller must pass a non-null
                // definition; Initialize filters out null children before it calls this method.
                this._Log?.Error(string.Format("FormatterManager :: InitializeFormatters : Failed to initialize a formatter {0}, TypeLoader is null", definition.Name), LogType.Application);
                return created;
            }

            // The type name from configuration is resolved through the device's TypeLoader, and a
            // null result means that name could not be resolved to a type.
            Type type = this._Device.TypeLoader.LoadType(definition.Type);

            if (type == null)
            {
                this._Log?.Error(string.Format("FormatterManager :: InitializeFormatters : Failed to initialize a formatter Type for {0} and Type {1}", definition.Name, definition.Type), LogType.Application);
                return created;
            }

            // The formatter type needs a public constructor that accepts the device, the
            // definition and the logger in that order; a missing constructor or one that throws is
            // caught and logged here, and nothing is registered.
            try
            {
                //// Create the instance of the formatter
                formatter = Activator.CreateInstance(
                    type,
                    new object[] { this._Device, definition, this._Log }) as IFormatter;
            }
            catch (Exception ex)
            {
                this._Log?.Exception(string.Format("FormatterManager :: InitializeFormatters : Failed to create Formatter Type instance for the type {0}", type), ex, LogType.Application);
                return created;
            }

            // The 'as' cast gives null when the created type does not implement IFormatter, a case
            // kept apart from constructor failures in the log.
            if (formatter == null)
            {
                this._Log?.Error(string.Format("FormatterManager :: InitializeFormatters : Failed to create Formatter Type instance for the type {0}", type), LogType.Application);
                return created;
            }

            // The change handler is attached before registration so that this formatter's changes
            // are relayed through the manager; Dispose later detaches the same handler.
            formatter.FormatterValueChanged +=   new FormatterValueChangedDelegate(this.OnFormatterValueChanged);

            // Add cannot meet a duplicate key here, because Initialize, the only caller, skips
            // names that are already present before it gets here.
            this._FormatterDictionary.Add(definition.Name, formatter);

            return true;
        }

        /// <summary>
        /// Try to get the formatter from the formatter collection
        /// </summary>
        /// <param name="name">name cannot be null, if so will return null after logging error</param>
        /// <returns>Pointer to Formatter if successful</returns>
        private IFormatter GetFormatter(string name)
        {
            // The dictionary is null only after Dispose, so lookups made after disposal log an
            // error and return null instead of throwing.
            if ((this._FormatterDictionary == null))
            {
                this._Log?.Error("FormatterManager :: GetFormatter : Failed to get formatter, formatter collection is null", LogType.Application);
                return null;
            }

            if ((string.IsNullOrEmpty(name)))
            {
                this._Log?.Error("FormatterManager :: GetFormatter : Failed to get formatter, argument is null", LogType.Application);
                return null;
            }

            // Lookup needs the exact name; an unknown name is logged as an error and returns null
            // rather than an empty result.
            if ((this._FormatterDictionary.ContainsKey(name) == false))
            {
                this._Log?.Error("FormatterManager :: GetFormatter : Failed to get formatter, Formatter is not initialized or not part of formatter section", LogType.Application);
                return null;
            }

            return this._FormatterDictionary[name];
        }

        /// <summary>
        /// To get the formatted text
        /// </summary>
        /// <param name="formatterType">string value Hopefully a proper Formatter name</param>
        /// <param name="value">object value to format</param>
        /// <param name="formatString">format strings</param>
        /// <returns>Formatted string, empty string on error</returns>
        public string GetFormattedText(string formatterType, object value, string formatString)
        {
            // The empty string is the result whenever nothing can be formatted.
            string formattedValue = String.Empty;

            if (string.IsNullOrEmpty(formatterType) && value == null)
            {
                this._Log?.Error("FormatterManager :: GetFormattedText : Failed to get formatter text, formatterType or value will be null", LogType.Application);
                return formattedValue;
            }

            // A null or empty formatterType that gets this far makes GetFormatter log and return
            // null, so the fallback below applies.
            IFormatter formatter = this.GetFormatter(formatterType);

            if (formatter != null)
            {
                // The formatter alone decides what formatString means; the manager passes it along
                // unchanged.
                formattedValue = formatter.Format(value, formatString);
            }
            else
            {
                // Fallback when no formatter matches: the raw value's ToString is returned, so 42
                // becomes "42", and a null value becomes an empty string.
                formattedValue = (value == null) ? String.Empty : value.ToString();
                this._Log?.Error(string.Format("FormatterManager :: GetFormatterText : Failed to get formatter for the formatterType {0}", formatterType), LogType.Application);
            }

            return formattedValue;
        }

        /// <summary>
        /// To Subscribe to get the update if any event occurs for the attribute values
        /// </summary>
        /// <param name="formatters">List of formatter names</param>
        /// <returns>subscription id</returns>
        public string Subscribe(List<String> formatters)
        {
            // A null list returns an empty id without creating anything; an empty list instead
            // reaches the zero-items branch below and raises the change notification there.
            if (formatters == null)
            {
                this._Log?.Error("FormatterManager::Subscribe:Argument is null, failed to read the formatters", LogType.Application);
                return String.Empty;
            }

             //// Create a new instance of DeviceDataIntervalSubscription class, with the interval 5
             DeviceDataIntervalSubscription subscription = new DeviceDataIntervalSubscription(Guid.NewGuid().ToString(), this._Device, 5);

             //// Loop through the element list in formatter
            foreach (string tag in formatters)
            {
                // Blank names are skipped silently, while unknown names are skipped after
                // GetFormatter logs an error.
                if (string.IsNullOrEmpty(tag))
                {
                    continue;
                }

                //// Get the Formatter by calling the GetFormatter method
                 IFormatter formatter = this.GetFormatter(tag);

                 //// If we didn't get a proper Pointer, move to the next formatter
                if (formatter == null)
                 {
                     continue;
                 }

                 //// Get the parameter from the formatter
                 DpiList<ReadSpecifier> formatterItems = formatter.GetFormatterItems();

                // A formatter with no read specifiers adds nothing; if every requested formatter
                // is like this, the subscription ends up with no items.
                if ((formatterItems == null) || (formatterItems.Count == 0))
            {
                    continue;
                }

                 //// Add all the items to subscription
                subscription.AddItems(formatterItems);
            }

             //// Get the Items from subscription
             DpiList<ReadSpecifier> itemsInSubscription = subscription.GetItems();

             //// Check for null or items count, if there are 0 items, raise value changed event, drop the subscription and return empty
             if ((itemsInSubscription == null) || (itemsInSubscription.Count == 0))
             {
                // With nothing to read, listeners get one FormatterValueChanged carrying an empty
                // name, and no subscription is stored, so the caller gets an empty id, which
                // Unsubscribe ignores.
                if (this._FormatterValueChanged != null)
                 {
                    this._FormatterValueChanged(string.Empty);
                 }

                 subscription = null;
                 return string.Empty;
             }

             //// Create a new subscription id with string value of guid
            string subscriptionId = Guid.NewGuid().ToString();

             //// Adds the subscription id and the subscription to mapping dictionary
             this._SubscriptionMap.Add(subscriptionId, subscription);

             //// Get the Operational mode of the widget from the device
             OperationMode widgetMode = OperationMode.Online;
             // The operation mode defaults to Online and is replaced by the mode of the first
             // widget of a client device when one exists, so other device types always keep
             // Online.
             if (this._Device is IClientDevice)
             {
                 IClientDevice clientDevice = this._Device as IClientDevice;

                 // Count is checked first because First throws on an empty collection.
                 if ((clientDevice != null) && (clientDevice.WidgetCollection.Count > 0))
                 {
                     IWidgetController controller = clientDevice.WidgetCollection.First<IWidgetController>();

                     // The widget's Mode is used only when both the controller and its widget are
                     // present; otherwise Online stays in place for this subscription.
                     if ((controller != null) && (controller.Widget != null))
                     {
                         widgetMode = controller.Widget.Mode;
                     }   
                 }
             }

             //// Set the mode to subscription
             subscription.OperationMode = widgetMode;

             //// Priority is critical, so set it to subscription
             subscription.Priority = Priorities.Critical;

            // hook up events from subscription, so that we can get the data back to us
            subscription.DeviceSubscriptionEvent += new DeviceSubscriptionEventDelegate(this.OnFormatterSubscriptionEvent);

             //// Ask the subscription to subscribe
             subscription.Subscribe();

             //// Return the subscription id, so that we can check it when notification comes from device
             return subscriptionId;
        }

        /// <summary>
        /// To Subscribe to get the update if any event occurs for the attribute values
        /// </summary>
        /// <param name="operationMode">specifies operational mode</param>
        public void SubscribeAll(OperationMode operationMode)
        {
            // The dictionary is null only after Dispose, so the call then does nothing and raises
            // no events.
            if ((this._FormatterDictionary == null))
            {
                return;
            }

            //// Create a new instance of DeviceDataSubscription class to read all forimatter
            DeviceDataSubscription subscription = new DeviceDataSubscription(Guid.NewGuid().ToString(), this._Device);

            // Loop through base class
            foreach (string name in this._FormatterDictionary.Keys)
            {
                 // Unlike Subscribe, every registered formatter is included and a plain
                 // DeviceDataSubscription is used; this subscription is not stored in the map, so
                 // neither Unsubscribe nor Dispose releases it.
                 if (string.IsNullOrEmpty(name))
                 {
                     continue;
                 }

                 //// Get the Formatter by calling the GetFormatter method
                 IFormatter formatter = this._FormatterDictionary[name];

                 //// If we didn't get a proper Pointer, move to the next formatter
                if (formatter == null)
                {
                    continue;
                }

                 //// Get the parameter from the formatter
                 DpiList<ReadSpecifier> formatterItems = formatter.GetFormatterItems();

                // Specifiers from all formatters are merged into the one subscription, so a single
                // device read covers every formatter.
                if ((formatterItems == null) || (formatterItems.Count == 0))
                {
                    continue;
                }

                 //// Add all the items to subscription
                 subscription.AddItems(formatterItems);
             }

             //// Get the Items from subscription
             DpiList<ReadSpecifier> itemsInSubscription = subscription.GetItems();

             //// Check for null or items count, if there are 0 items, raise read complete event and drop the subscription
             if ((itemsInSubscription == null) || (itemsInSubscription.Count == 0))
             {
                 // With nothing to read, the read-complete notification is raised here, because no
                 // device response will arrive to raise it.
                 if (this._FormatterReadComplete != null)
                 {
                     this._FormatterReadComplete();
                 }
                 subscription = null;
             }
             else
             {
                 //// Set the mode to subscription
                 subscription.OperationMode = operationMode;

                //// Priority is critical, so set it to subscription
                subscription.Priority = Priorities.Critical;

                // hook up the read property event
                 subscription.DeviceSubscriptionEvent += new Delegates.DeviceSubscriptionEventDelegate(this.OnAllFormatterSubscriptionEvent);

                 //// Ask the subscription to subscribe
                 subscription.Subscribe();
             }
        }

        /// <summary>
        /// To unsubscribe the subscription from the device
        /// </summary>
        /// <param name="subscriptionId"> cannot be null</param>
        public void Unsubscribe(string subscriptionId)
        {
            // Empty ids, unknown ids and calls after Dispose all return quietly, so a second
            // Unsubscribe with the same id has no further effect.
            if (string.IsNullOrEmpty(subscriptionId) ||
                (this._SubscriptionMap == null))
            {
                return;
            }

            //// Get the subscription from the subscription id
            IDeviceDataSubscription subscription = null;
            if (!this._SubscriptionMap.TryGetValue(subscriptionId, out subscription))
            {
                return;
            }

            // The entry is removed before the subscription is released, so the id can no longer be
            // found even if the subscription's Unsubscribe or Dispose throws.
            this._SubscriptionMap.Remove(subscriptionId);

            if (subscription == null)
            {
                return;
            }

            //// Ask subscription to unsubscribe from the device
            subscription.Unsubscribe();

            // A new delegate for the same target and method compares equal to the one attached in
            // Subscribe, so this removes that handler.
            subscription.DeviceSubscriptionEvent -= new Delegates.DeviceSubscriptionEventDelegate(this.OnFormatterSubscriptionEvent);
            subscription.Dispose();
            subscription = null;
        }

        /// <summary>
        /// From the device response to get the list of formatter values
        /// </summary>
        /// <param name="response">The device response</param>
        /// <param name="formatter">IFormatter object to get the selected items</param>
        /// <returns>List of <see cref="ReadResult"/></returns>
        private DpiList<ReadResult> GetFormatterValues(DpiList<ReadResult> response, IFormatter formatter)
        {
            // Null, rather than an empty list, means there was nothing to match against; both
            // callers skip a formatter when they get null.
            if ((response == null) ||
                (formatter == null))
            {
                return null;
            }

            //// Gets the formatter tags
            DpiList<ReadSpecifier> formatterItems = formatter.GetFormatterItems();

            if ((formatterItems == null) || (formatterItems.Count == 0))
            {
                return null;
            }

            DpiList<ReadResult> formatterValues = new DpiList<ReadResult>();

            // Results keep the order of the response, and a result requested by several formatters
            // is returned to each of them.
            foreach (ReadResult resItem in response)
            {
                if (resItem == null)
                {
                    continue;
                }

                //// Check if the formatter items contain the current item
                ReadSpecifier formatterItem = formatterItems.Find(R => R.Name.Equals(resItem.Name));

                // A result is kept only when one of the formatter's specifiers has the same Name;
                // results that match no specifier are dropped.
                if (formatterItem == null)
                {
                    continue;
                }

                //// If the formatter items contain it, add the item
                formatterValues.Add(resItem);
            }

            // For example, a response of A, B and C checked against specifiers B, C and D gives B
            // and C; the list is empty when nothing matches.
            return formatterValues;
        }

        /// <summary>
        /// Maps the IFormatter.FormatterValueChanged event to the FormatterValueChanged event of this class
        /// </summary>
        /// <param name="formatterName"></param>
        private void OnFormatterValueChanged(string formatterName)
        {
            // Listeners receive the name that the formatter passed, unchanged; with no listeners
            // the change is dropped.
            if (this._FormatterValueChanged != null)
            {
                this._FormatterValueChanged(formatterName);
            }
        }

        /// <summary>
        /// A More granular event to notify the object the data has read back
        /// </summary>
        /// <param name="sender">device invoking the event</param>
        /// <param name="eventArgs"><see cref="ReadResultItemsEventArgs"/></param>
        private void OnFormatterSubscriptionEvent(object sender, ReadResultItemsEventArgs eventArgs)
        {
            // Each response is offered to every registered formatter, not only to those named in
            // the subscription that produced it, so a formatter is updated whenever any of its
            // items appears.
            if (eventArgs == null ||
              (eventArgs.Response == null) ||
              (this._FormatterDictionary == null))
            {
                return;
            }

            //// To fire update event whenever value changes only for corresponding formatter, loop through each formatter
            foreach (IFormatter formatter in this._FormatterDictionary.Values)
            {
                if (formatter == null)
                {
                    continue;
                }

                //// Using GetFormatterValues, get read result items of current formatter.
                DpiList<ReadResult> formatterValues = this.GetFormatterValues(eventArgs.Response, formatter);

                // Formatters without matching items are left untouched, so their earlier values
                // stay in place.
                if ((formatterValues == null) || (formatterValues.Count == 0))
                {
                    continue;
                }

                //// Update the current formatter value
                formatter.UpdateValues(formatterValues);
            }
        }

        /// <summary>
        /// A More granular event to notify the object the data has read back
        /// </summary>
        /// <param name="sender">device invoking the event</param>
        /// <param name="eventArgs"><see cref="ReadResultItemsEventArgs"/></param>
        private void OnAllFormatterSubscriptionEvent(object sender, ReadResultItemsEventArgs eventArgs)
        {
            if (eventArgs == null ||
              (eventArgs.Response == null) ||
              (this._FormatterDictionary == null))
            {
                return;
            }

            //// To fire update event whenever value changes only for corresponding formatter, loop through each formatter
            foreach (IFormatter formatter in this._FormatterDictionary.Values)
            {
                if (formatter == null)
                {
                    continue;
                }

                //// Using GetFormatterValues, get read result items of current formatter.
                DpiList<ReadResult> formatterValues = this.GetFormatterValues(eventArgs.Response, formatter);

                // Unlike the handler for Subscribe, an empty match still calls UpdateValues, so a
                // full read updates every formatter that has specifiers, even when none of its
                // items came back.
                if (formatterValues == null)
                {
                    continue;
                }

                //// Update the current formatter value
                formatter.UpdateValues(formatterValues);
            }

            // Read complete is raised after each response of the SubscribeAll subscription, once
            // every formatter has been offered its values.
            if (this._FormatterReadComplete != null)
            {
                this._FormatterReadComplete();
            }
        }

        /// <summary>
        /// To release the resources held by the class, like unsubscribing from device      
        /// </summary>
        /// <param name="disposable">true to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
        protected virtual void Dispose(bool disposable)
        {
            // All the work happens on the managed path; with false nothing is released.
            if (disposable)
            {
                if (this._FormatterDictionary != null)
                {
                    //// To unhook and dispose the IFormatter members by calling the Formatter.Dispose
                    foreach (IFormatter formatter in this._FormatterDictionary.Values)
                    {
                        if (formatter == null)
                        {
                            continue;
                        }
                        // unhook the event
                        formatter.FormatterValueChanged -= new FormatterValueChangedDelegate(this.OnFormatterValueChanged);
                        // The handler is removed before Dispose, so nothing the formatter raises
                        // while disposing, or later, reaches the manager's listeners.
                        formatter.Dispose();
                    }

                    // Setting the dictionary to null is the marker that GetFormatter, SubscribeAll
                    // and the response handlers test to detect disposal.
                    this._FormatterDictionary.Clear();
                    this._FormatterDictionary = null;
                }

                if (this._SubscriptionMap != null)
                {
                    //// To unsubscribe and dispose the IDeviceDataSubscription members by calling the DeviceDataSubscription.Dispose
                    foreach (IDeviceDataSubscription subscription in this._SubscriptionMap.Values.ToList())
                    {
                        // The loop runs over a ToList snapshot, so the map is not enumerated while
                        // the subscriptions in it are released.
                        if (subscription == null)
                        {
                            continue;
                        }

                        // Each tracked subscription goes through the same steps as Unsubscribe:
                        // detach the handler, unsubscribe from the device, then dispose it.
                        subscription.DeviceSubscriptionEvent -= new DeviceSubscriptionEventDelegate(this.OnFormatterSubscriptionEvent);

                        subscription.Unsubscribe();
                        subscription.Dispose();
                    }

                    this._SubscriptionMap.Clear();
                    this._SubscriptionMap = null;
                }

                //// Sets the device to null
                if (this._Device != null)
                {
                    // Once the reference is dropped, the manager can no longer reach the device,
                    // so later calls do nothing useful.
                    this._Device = null;
                }

                //// Sets the logger to null
                if (this._Log != null)
                {
                    this._Log = null;
                }
            }
        }

        /// <summary>
        /// Implements the dispose of IDisposable interface
        /// Disposes the objects
        /// </summary>
        public void Dispose()
        {
            // Repeat calls find every member already null and release nothing more;
            // SuppressFinalize then skips finalization for this instance.
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
