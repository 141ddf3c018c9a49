/*
 * Builds the device's features from the "featureSection" configuration section and answers whether
 * a named feature, or a boolean expression of names, is enabled. Initialize must run first: for
 * each definition it loads the type through the device's TypeLoader and stores the instance by
 * name in _FeatureDictionary, with OnFeatureValueChanged attached so that a feature's change is
 * raised again through this class's own FeatureValueChanged. Subscribe and SubscribeAll gather the
 * features' read specifiers into one device subscription; when that subscription delivers results,
 * each feature receives only the results whose names match its own specifiers. Subscriptions from
 * Subscribe stay in _SubscriptionMap under the returned id until Unsubscribe or Dispose releases
 * them.
 */
namespace uDPI.Feature
{
    #region Using Directives.

    using System;
    using System.Collections.Generic;
    using System.Linq;
    using uDPI.Common;
    using uDPI.Configuration;
    using uDPI.Core;
    using uDPI.DataTypes;
    using uDPI.Delegates;
    using uDPI.Device;
    using uDPI.Log;
    using uDPI.Subscription;
    using uDPI.UI;

    #endregion

    /// <summary>
    /// uDPI.Features.FeatureManager class is used to 
    /// subscribe to a group of features or individual features.
    /// </summary>
    public class FeatureManager : IFeatureManager, IDisposable
    {
        #region Events.

        /// <summary>
        /// Allows an external interface to subscribe to feature value changed event.
        /// </summary>
        private FeatureValueChangedDelegate _FeatureValueChanged;

        /// <summary>
        /// Raised only on SubscribeAll's path: once per results event of that subscription, or at
        /// once when no feature has anything to read.
        /// </summary>
        public event FeaturesReadCompleteDelegate FeaturesReadComplete
        {
            add
            {
                this._FeaturesReadComplete += value;
            }

            remove
            {
                this._FeaturesReadComplete -= value;
            }
        }

        /// <summary>
        /// Allows an external interface to subscribe to feature value changed event.
        /// </summary>
        public event FeatureValueChangedDelegate FeatureValueChanged
        {
            add
            {
                this._FeatureValueChanged += value;
            }

            remove
            {
                this._FeatureValueChanged -= value;
            }
        }

        #endregion

        #region Data Members.

        /// <summary>
        /// delcearing _Device member variable.
        /// </summary>
        private IDeviceBase _Device = null;

        /// <summary>
        /// declearing the _FeatureSection member variable.
        /// </summary>
        private Section _FeatureSection = null;

        /// <summary>
        /// declaring _FeatureDictionary dictionary member collection.
        /// </summary>
        private Dictionary<string, IFeature> _FeatureDictionary = null;

        /// <summary>
        /// declaring _SubscriptionMap member collection.
        /// </summary>
        private Dictionary<string, IDeviceDataSubscription> _SubscriptionMap = null;

        /// <summary>
        /// Data member collections for logging.
        /// </summary>
        protected ILogger _Log = null;

        /// <summary>
        /// Data member to represent the _FeaturesReadComplete delegate.
        /// </summary>
        private FeaturesReadCompleteDelegate _FeaturesReadComplete = null;

        #endregion

        #region Constructor.

        /// <summary>
        /// Initialises a new instance of the FeatureManager class.
        /// </summary>
        /// <param name="device">Device instance.</param>
        public FeatureManager(IDeviceBase device, ILogger logger)
        {
            _Log = logger;
            _Device = device;

            // Both maps exist from construction on, so GetFeature, IsFeatureEnabled and
            // Unsubscribe can be called before Initialize and simply find nothing.
            _SubscriptionMap = new Dictionary<string, IDeviceDataSubscription>();
            _FeatureDictionary = new Dictionary<string, IFeature>();
        }

        #endregion

        #region Methods.

        /// <summary>
        /// initializing the featureManager.
        /// </summary>
        /// <returns>true if the feature section is defined, otherwise false.</returns>
        public bool Initialize()
        {
            bool status = false;

            // Feature definitions come from the device configuration; without it the dictionary
            // stays empty and false is returned.
            if (_Device == null || _Device.FDADeviceConfiguration == null)
            {
                _Log.Error("FeatureManager::Initialize: _Device or _Device.FDADeviceConfiguration Pointers is NULL", LogType.Application);
                return status;
            }

            _FeatureSection = _Device.FDADeviceConfiguration.GetSection("featureSection");
            // A missing or empty section is logged at debug level only; IsFeatureEnabled then
            // returns false for every name.
            if (_FeatureSection == null || _FeatureSection.Children == null || _FeatureSection.Children.Count <= 0)
            {
                _Log.Debug("FeatureManager::Initialize: Unable to Initialize the Features, FeatureSection is not defined in FDA Configuration .", LogType.Application);
                return status;
            }

            // The result only reports that the section has entries; a feature whose creation fails
            // is logged inside CreateFeature and does not change it.
            status = true;

            foreach (FeatureDefinition featureItem in _FeatureSection.Children)
            {
                if (featureItem == null)
                {
                    continue;
                }

                // CreateFeature looks the definition up again by name, so a name listed twice
                // yields one feature; the second call returns early on the GetFeature hit.
                CreateFeature(featureItem.Name);
            }

            return status;
        }

        /// <summary>
        /// IsFeatureSetMatch and IsFeatumeEnabled - is the main interface of the feature Subsystem. It checks whether the Featurename exists in the List of featureManager. if the featurename exists, return the corresponding feature class Isfeatureenabled method.
        /// </summary>
        /// <param name="name">Name of the feature.</param>
        /// <returns>true if condition is not null, otherwise false.</returns>
        public bool IsFeatureEnabled(string name)
        {
            bool status = false;

            if (string.IsNullOrEmpty(name))
            {
                return status;
            }

            IFeature feature = GetFeature(name);
            // The name is passed on to the feature, so one instance stored under several names
            // (the Singleton case in CreateFeature) can answer per name; an unknown name gives
            // false.
            status = feature != null && feature.IsFeatureEnabled(name);
            return status;
        }

        /// <summary>
        /// uses the EvaluateFeatureExpression to match the dpi feature expression to the device feature.
        /// </summary>
        /// <param name="expressionString">Feature set expression.</param>
        /// <returns>True if match otherwise false.</returns>
        public bool IsFeatureSetMatch(string expressionString)
        {
            if (expressionString == null)
            {
                return false;
            }

            // A new FeatureExpression per call, which calls back into IsFeatureEnabled for each
            // feature name it meets and combines the answers with And, Or and Not; for example
            // with A enabled and B not, A And Not B is true.
            FeatureExpression featureExpression = new FeatureExpression(this);
            return (featureExpression.Evaluate(expressionString));
        }

        /// <summary>
        /// Returns the Feature of the given Feature Name.
        /// </summary>
        /// <param name="featureName">feature name.</param>
        /// <returns>the feature, or null if it is not available.</returns>
        public IFeature GetFeature(string featureName)
        {
            IFeature feature = null;
            // Unknown names give null rather than an exception; a null featureName still reaches
            // ContainsKey, which throws ArgumentNullException.
            if (_FeatureDictionary != null && _FeatureDictionary.ContainsKey(featureName))
            {
                feature = _FeatureDictionary[featureName];
            }

            return feature;
        }

        /// <summary>
        /// CreateFeature method is used to Create the Featureclasses based on featurename and it returns if it created or false otherwise.
        /// </summary>
        /// <param name="name">Feature name.</param>
        /// <returns>true to indicate success.</returns>
        private bool CreateFeature(string name)
        {
            bool success = false;
            IFeature feature = GetFeature(name);
            if (feature != null)
            {
                // An existing name counts as success and is not hooked up again, so
                // OnFeatureValueChanged stays attached once per instance.
                return true;
            }

            // Only names defined in the feature section can be created.
            if (_FeatureSection == null || !_FeatureSection.ContainsElement(name))
            {
                return success;
            }

            FeatureDefinition featureItem = _FeatureSection.GetElement(name) as FeatureDefinition;
            if (featureItem == null)
            {
                _Log.Error(string.Format("FeatureManager::CreateFeature:Failed to create feature.FeatureDefinition for {0} is not available in FDA Configuration file", name), LogType.Application);
                return success;
            }

            if (_Device == null || _Device.TypeLoader == null)
            {
                _Log.Error("FeatureManager::CreateFeature:Failed to create feature.Device or TypeLoader is null", LogType.Application);
                return success;
            }

            // The definition's Type string is resolved by the device's TypeLoader, not by this
            // class.
            Type featureType = _Device.TypeLoader.LoadType(featureItem.Type);
            if (featureType == null)
            {
                _Log.Error(string.Format("FeatureManager::CreateFeature: Failed to Load featureType resource {0}", featureItem.Type), LogType.Application);
                return success;
            }

            // For a "Singleton" definition an existing instance of the same runtime type is
            // shared: it is stored under the new name too and returned without another event
            // hookup, so one change is relayed once. Example: names X and Y both defined as
            // Singleton of type T; creating Y after X makes _FeatureDictionary["Y"] the same
            // object as _FeatureDictionary["X"].
            if (featureItem.InstanceType == "Singleton")
            {
                feature = _FeatureDictionary.Values.Where(F => F.GetType().Equals(featureType)).FirstOrDefault();
                if (feature != null)
                {
                    _FeatureDictionary[name] = feature;
                    return true;
                }
            }

            // A missing Value is passed to the constructor as an empty string.
            string value = featureItem.Value == null ? string.Empty : featureItem.Value;
            try
            {
                // The feature type needs a public constructor taking name, value, device and
                // logger in this order; a missing constructor or one that throws surfaces as an
                // exception here, which is logged and makes creation fail.
                feature = Activator.CreateInstance(featureType, new object[] { name, value, _Device, _Log }) as IFeature;
            }
            catch (Exception ex)
            {
                _Log.Exception(string.Format("Failed to Create feature instance for the featureItem {0}", name), ex, LogType.Application);
                return success;
            }

            if (feature == null)
            {
                _Log.Error(string.Format("FeatureManager::CreateFeature: Failed to create feature for {0}", featureItem.Name), LogType.Application);
                return success;
            }

            // Every change the feature reports goes through OnFeatureValueChanged to this
            // manager's FeatureValueChanged subscribers.
            feature.FeatureValueChanged += OnFeatureValueChanged;

            // The check keeps Add from throwing if the name is already present.
            if (!_FeatureDictionary.ContainsKey(name))
            {
                _FeatureDictionary.Add(name, feature);
            }

            success = true;

            return success;
        }
       
        /// <summary>
        /// Builds one interval subscription from the read specifiers of the named features,
        /// skipping empty, unknown and itemless names, and returns the id to pass to Unsubscribe; a
        /// null list or a set with no items gives an empty string. The subscription's own Guid and
        /// the returned id are two separate values.
        /// </summary>
        public string Subscribe(List<string> features)
        {
            if (features == null)
            {
                _Log.Error("FeatureManager::ReadFeatures:Argument is null, failed to read the features", LogType.Application);
                return string.Empty;
            }

            DeviceDataIntervalSubscription subscription = new DeviceDataIntervalSubscription(Guid.NewGuid().ToString(), _Device, 5u);

            foreach (string featureName in features)
            {
                if (string.IsNullOrEmpty(featureName))
                {
                    continue;
                }

                IFeature feature = GetFeature(featureName);
                if (feature == null)
                {
                    continue;
                }

                DpiList<ReadSpecifier> featureItems = feature.GetFeatureItems();
                if (featureItems == null || featureItems.Count == 0)
                {
                    continue;
                }

                subscription.AddItems(featureItems);
            }

            DpiList<ReadSpecifier> items = subscription.GetItems();
            if (items == null || items.Count == 0)
            {
                // Nothing to read: the subscription is dropped without being subscribed or stored.
                subscription = null;
                return string.Empty;
            }

            string subscriptionId = Guid.NewGuid().ToString();
            // The map entry exists before Subscribe runs, so the returned id can be passed to
            // Unsubscribe at once.
            _SubscriptionMap.Add(subscriptionId, subscription);

            // Online is the default; for a client device with widgets the Mode of the first widget
            // controller's widget is used instead.
            OperationMode operationMode = OperationMode.Online;
            if (_Device is IClientDevice)
            {
                IClientDevice device = _Device as IClientDevice;
                if (device != null && device.WidgetCollection.Count > 0)
                {
                    IWidgetController controller = device.WidgetCollection.First();
                    if (controller != null && controller.Widget != null)
                    {
                        operationMode = controller.Widget.Mode;
                    }
                }
            }

            subscription.OperationMode = operationMode;
            subscription.Priority = Priorities.Critical;
            // Mode, priority and handler are set before Subscribe so that the first results event
            // is already routed to OnFeatureSubscriptionEvent.
            subscription.DeviceSubscriptionEvent += OnFeatureSubscriptionEvent;
            subscription.Subscribe();
            return subscriptionId;
        }

        /// <summary>
        /// Reads every created feature through one plain DeviceDataSubscription in the caller's
        /// operation mode; results go to OnAllFeatureSubscriptionEvent, which also raises
        /// FeaturesReadComplete. No id is returned.
        /// </summary>
        public void SubscribeAll(OperationMode operationMode)
        {
            if (_FeatureDictionary == null)
            {
                return;
            }

            DeviceDataSubscription subscription = new DeviceDataSubscription(Guid.NewGuid().ToString(), _Device);

            foreach (string featureName in _FeatureDictionary.Keys)
            {
                if (string.IsNullOrEmpty(featureName))
                {
                    continue;
                }

                IFeature feature = _FeatureDictionary[featureName];
                if (feature == null)
                {
                    continue;
                }
                DpiList<ReadSpecifier> featureItems = feature.GetFeatureItems();
                if (featureItems == null || featureItems.Count == 0)
                {
                    continue;
                }

                subscription.AddItems(featureItems);
            }

            DpiList<ReadSpecifier> items = subscription.GetItems();
            if (items == null || items.Count == 0)
            {
                subscription = null;
                // With nothing to read FeaturesReadComplete is still raised, so a listener gets
                // its signal even when no feature has items.
                if (_FeaturesReadComplete != null)
                {
                    _FeaturesReadComplete();
                }

                return;
            }

            subscription.OperationMode = operationMode;
            subscription.Priority = Priorities.Critical;
            subscription.DeviceSubscriptionEvent += OnAllFeatureSubscriptionEvent;
            subscription.Subscribe();
        }

        /// <summary>
        /// Unknown, empty or already removed ids are ignored, so calling twice with the same id
        /// does nothing the second time. The entry leaves the map first, then the subscription is
        /// stopped, detached and disposed.
        /// </summary>
        public void Unsubscribe(string subscriptionId)
        {
            if (string.IsNullOrEmpty(subscriptionId) || _SubscriptionMap == null)
            {
                return;
            }

            IDeviceDataSubscription subscription = null;
            if (!_SubscriptionMap.TryGetValue(subscriptionId, out subscription) || subscription == null)
            {
                return;
            }

            _SubscriptionMap.Remove(subscriptionId);
            subscription.Unsubscribe();
            subscription.DeviceSubscriptionEvent -= OnFeatureSubscriptionEvent;
            subscription.Dispose();
            subscription = null;
        }

        private void OnFeatureSubscriptionEvent(object sender, ReadResultItemsEventArgs eventArgs)
        {
            // Skips events without a response and events arriving after Dispose, when the
            // dictionary is null.
            if (!(eventArgs != null && eventArgs.Response != null && _FeatureDictionary != null) || _FeatureDictionary.Values == null)
            {
                return;
            }

            // ToList takes a snapshot, so a change to _FeatureDictionary while a feature handles
            // its values cannot break the enumeration. Every stored feature is offered the
            // results, not only those named in Subscribe; one whose specifiers match nothing is
            // not called.
            foreach (IFeature feature in _FeatureDictionary.Values.ToList())
            {
                if (feature == null)
                {
                    continue;
                }
                DpiList<ReadResult> featureValues = GetFeatureValues(eventArgs.Response, feature);
                if (featureValues == null || featureValues.Count == 0)
                {
                    continue;
                }

                feature.UpdateFeatureValues(featureValues);
            }
        }

        private void OnAllFeatureSubscriptionEvent(object sender, ReadResultItemsEventArgs eventArgs)
        {
            if (!(eventArgs != null && eventArgs.Response != null && _FeatureDictionary != null) || _FeatureDictionary.Values == null)
            {
                return;
            }

            foreach (IFeature feature in _FeatureDictionary.Values.ToList())
            {
                if (feature == null)
                {
                    continue;
                }
                DpiList<ReadResult> featureValues = GetFeatureValues(eventArgs.Response, feature);
                // Unlike OnFeatureSubscriptionEvent, an empty match list is still passed on; only
                // null, meaning the feature has no read items, is skipped.
                if (featureValues == null)
                {
                    continue;
                }

                feature.UpdateFeatureValues(featureValues);
            }

            // Raised after every feature has been offered its values.
            if (_FeaturesReadComplete != null)
            {
                _FeaturesReadComplete();
            }
        }

        /// <summary>
        /// Keeps the results whose Name equals, by case-sensitive string Equals, the Name of one of
        /// the feature's read specifiers, in response order. Example: response [A, B, C] and
        /// specifiers [C, B] give [B, C]. Null arguments or a feature without items give null; no
        /// match gives an empty list.
        /// </summary>
        private DpiList<ReadResult> GetFeatureValues(DpiList<ReadResult> response, IFeature feature)
        {
            if (response == null || feature == null)
            {
                _Log.Error("FeatureManager::GetFeatureValues: Failed to get the featureValues, invalid input arguments", LogType.Application);
                return null;
            }

            DpiList<ReadSpecifier> featureItems = feature.GetFeatureItems();
            if (featureItems == null || featureItems.Count == 0)
            {
                return null;
            }

            DpiList<ReadResult> readResults = new DpiList<ReadResult>();

            foreach (ReadResult resItem in response)
            {
                if (resItem == null)
                {
                    continue;
                }

                ReadSpecifier item = featureItems.Find(R => R.Name.Equals(resItem.Name));
                if (item == null)
                {
                    continue;
                }

                readResults.Add(resItem);
            }

            return readResults;
        }

        /// <summary>
        /// Relays the feature name to FeatureValueChanged subscribers; with none attached it does
        /// nothing.
        /// </summary>
        private void OnFeatureValueChanged(string featureName)
        {
            if (_FeatureValueChanged != null)
            {
                _FeatureValueChanged(featureName);
            }
        }

        #endregion

        /// <summary>
        /// Releases the subscriptions and features.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
        }

        protected virtual void Dispose(bool disposable)
        {
            if (disposable)
            {
                if (_FeatureSection != null)
                {
                    _FeatureSection.Dispose();
                    _FeatureSection = null;
                }

                if (_SubscriptionMap != null)
                {
                    // A snapshot is iterated; each subscription is detached from
                    // OnFeatureSubscriptionEvent, stopped and disposed before the map is cleared.
                    foreach (IDeviceDataSubscription subscription in _SubscriptionMap.Values.ToList())
                    {
                        if (subscription == null)
                        {
                            continue;
                        }
                        subscription.DeviceSubscriptionEvent -= OnFeatureSubscriptionEvent;
                        subscription.Unsubscribe();
                        subscription.Dispose();
                    }

                    _SubscriptionMap.Clear();
                    // Null maps make late subscription events and Unsubscribe calls return early.
                    _SubscriptionMap = null;
                }

                if (_FeatureDictionary != null)
                {
                    foreach (IFeature feature in _FeatureDictionary.Values)
                    {
                        if (feature == null)
                        {
                            continue;
                        }

                        // Detaching first keeps a disposing feature from reaching
                        // FeatureValueChanged subscribers.
                        feature.FeatureValueChanged -= OnFeatureValueChanged;
                        feature.Dispose();
                    }

                    _FeatureDictionary.Clear();
                    _FeatureDictionary = null;
                }

                // The device reference is only cleared; the device itself is not disposed here.
                if (_Device != null)
                {
                    _Device = null;
                }
            }
        }
    }
}
