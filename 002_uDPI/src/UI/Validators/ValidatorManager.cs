/*
 * Builds named validators from the validator section of the device configuration. It then groups
 * the read items of chosen validators into one periodic device subscription and routes each batch
 * of read results back to the validators. Initialize must run first, because Subscribe looks
 * validators up by name in the dictionary that Initialize fills. Each Subscribe call returns a new
 * key into the subscription map, and Unsubscribe uses that key to detach the handler and dispose
 * that subscription. Incoming results are offered to every registered validator, but each receives
 * only the results whose names match its own read items.
 */
using System;
using System.Collections.Generic;
using uDPI.Device;
using uDPI.Log;
using uDPI.DataTypes;
using uDPI.Subscription;
using uDPI.Common;
using uDPI.Core;
using uDPI.Configuration;

namespace uDPI.UI.Validators
{
    public class ValidatorManager : IValidatorManager,IDisposable
    {
        private IClientDevice _Device = null;
        private ILogger _Log = null;
        /// <summary>
        /// Validators keyed by their configured name. Only Initialize fills it, and Dispose sets it
        /// to null, which is why the lookups below check it for null.
        /// </summary>
        private Dictionary<string, IValidator> _ValidatorDictionary = null;
        /// <summary>
        /// Live subscriptions keyed by the id that Subscribe returns, not by the id the
        /// subscription object was created with.
        /// </summary>
        private Dictionary<string, IDeviceDataSubscription> _SubscriptionMap = null;

        #region constructor

        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="device">device</param>
        /// <param name="logger">logger</param>
        public ValidatorManager(IClientDevice device, ILogger logger)
        {
            _Device = device;
            _Log    = logger;
            _ValidatorDictionary = new Dictionary<string, IValidator>();
            _SubscriptionMap     = new Dictionary<string, IDeviceDataSubscription>();
        }

        #endregion constructor

        #region public methods

        /// <summary>
        /// Initialize - creates validator instances defined in the validator section of the device configuration
        /// </summary>
        public bool Initialize()
        {
            bool retVal = false;
            Section validatorSection = null;
            IValidator validator = null;
            // The device and its configuration are both needed to find the validator section;
            // without them nothing is created and false is returned.
            if (_Device == null || _Device.FDADeviceConfiguration == null)
            {
                _Log.Error("ValidatoManager :: InitializeValidators : Failed to initialize validators, FDADeviceConfiguration is null", LogType.Application);
                return retVal;
            }

            validatorSection = _Device.FDADeviceConfiguration.GetSection("validatorSection");
            if(validatorSection == null)
            {
                _Log.Error("ValidatoManager :: InitializeValidators : Failed to initialize Validators, validator section is null or not present in xml", LogType.Application);
                return retVal;
            }

            foreach (ValidatorDefinition item in validatorSection.Children)
            {                

		 if(item == null)
                    continue;

                // The first definition with a given name wins and later duplicates are skipped
                // silently, so a second call to Initialize keeps the validators already built.
                if (_ValidatorDictionary.ContainsKey(item.Name))
                {
                    continue;
                }

                // A missing type loader stops the whole loop with false, but validators created in
                // earlier iterations stay in the dictionary.
                if( (_Device == null) || (_Device.TypeLoader == null))
                {
                    _Log.Error(string.Format("ValidatorManager :: InitializeValidators : Failed to initialize validator - {0}, Typeloader is null", item.Name), LogType.Application);
                    return retVal;
                }

                
                // An unresolvable type skips only this entry, so Initialize can still return true
                // with some validators missing.
                Type type = _Device.TypeLoader.LoadType(item.Type);
                if (type == null)
                {
                    _Log.Error(string.Format("ValidatorManager :: InitializeValidators : Failed to initialize validator - {0}, failed to load validator type {1}", item.Name, item.Type), LogType.Application);                        
                    continue;
                }

                try
                {
                    // The validator type needs a constructor taking the definition, the device and
                    // the logger in that order; a missing match or a throwing constructor ends
                    // Initialize with false.
                    validator = Activator.CreateInstance(type, new object[] { item, _Device, _Log }) as IValidator;
                }
                catch (Exception exception)
                {
                    _Log.Exception(string.Format("ValidatorManager :: InitializeValidators : Failed to create Validator Type instance for the type {0}", type), exception, LogType.Application);                    
                    return retVal;
                }


                // The as cast yields null when the created object does not implement IValidator,
                // and that is treated as a fatal failure too.
                if (validator == null)
                {
                    _Log.Error(string.Format("ValidatorManager :: InitializeValidators : Failed to create Validator Type instance for the type {0}", type), LogType.Application);                    
                    return retVal;
                }

                if(validator != null)
                {
                    _ValidatorDictionary[item.Name] = validator;
                }                
            }

            // True means every definition was stored, or skipped as null, as a duplicate or for an
            // unloadable type.
            return retVal = true;
        }

        /// <summary>
        /// subscribe
        /// </summary>
        /// <param name="validators">validator list</param>
        /// <returns>subscription id</returns>
        public string Subscribe(List<string> validators, OperationMode operationMode)
        {
            if (validators == null)
            {
                _Log.Error("ValidatorManager::Subscribe:Argument is null, failed to subscribe the validators", LogType.Application);
                return string.Empty;
            }

            // One interval subscription collects the items of all listed validators; its own Guid
            // is not the id handed back to the caller.
            DeviceDataIntervalSubscription subscription = new DeviceDataIntervalSubscription(Guid.NewGuid().ToString(), _Device, 5);
            foreach (var validatorItem in validators)
            {

                // Blank names, and names for which GetValidator returns null, are skipped without
                // failing the call.
                if (string.IsNullOrEmpty(validatorItem))
                    continue;

                IValidator validator = GetValidator(validatorItem);
                if (validator == null)                
                    continue;                

                var validatorItems = validator.GetValidatorItems();

                if (validatorItems == null || validatorItems.Count == 0)                
                    continue;                

                subscription.AddItems(validatorItems);
            };

            // If no listed validator contributed items, nothing is registered and an empty string
            // is returned, the same value as for a null list.
            DpiList<ReadSpecifier> items = subscription.GetItems();
            if (items == null || items.Count == 0)
            {
                subscription = null;
                return string.Empty;
            }

            string id = Guid.NewGuid().ToString();

            // The subscription is put in the map before the handler is attached and reading
            // starts, so Unsubscribe can find it once events begin.
            _SubscriptionMap.Add(id, subscription);
            subscription.OperationMode = operationMode;
            // Validator reads always run at critical priority, whatever operation mode the caller
            // passes.
            subscription.Priority = Priorities.Critical;
            subscription.DeviceSubscriptionEvent += this.OnValidatorSubscriptionEvent;
            subscription.Subscribe();
            return id;
        }

        /// <summary>
        /// Unsubscribe
        /// </summary>
        /// <param name="subscriptionId">subscription id</param>
        public void Unsubscribe(string subscriptionId)
        {
            if (string.IsNullOrEmpty(subscriptionId) || (_SubscriptionMap == null))
            {
                _Log.Error("ValidatorManager::Unsubscribe:Failed to unsubscribe, invalid input arguments", LogType.Application);                
                return;
            }

            IDeviceDataSubscription subscription;
            // An unknown id is ignored without logging, so a second Unsubscribe with the same id
            // does nothing.
            if (!_SubscriptionMap.TryGetValue(subscriptionId, out subscription) || subscription == null)
                return;

            // The entry is removed first, then the subscription is stopped, the handler detached
            // and the object disposed, so the caller's id refers to nothing afterwards.
            _SubscriptionMap.Remove(subscriptionId);
            subscription.Unsubscribe();

            subscription.DeviceSubscriptionEvent -= this.OnValidatorSubscriptionEvent;
            subscription.Dispose();
            subscription = null;                  
        }

        /// <summary>
        /// Gets the Validator
        /// </summary>
        /// <param name="name">name</param>
        /// <returns>validator</returns>
        public IValidator GetValidator(string name)
        {
            // Subscribe uses the null return to skip empty or unknown names, and these misses are
            // logged only at Info level.
            if (string.IsNullOrEmpty(name))
            {
                _Log.Info("ValidatoManager :: GetValidator : Failed to get validator, validator name is null", LogType.Application);
                return null;
            }

            if ((_ValidatorDictionary != null) && _ValidatorDictionary.ContainsKey(name))
            {
                return _ValidatorDictionary[name];
            }

            _Log.Info(string.Format("ValidatoManager :: GetValidator : Failed to get validator, either Validator collection is null or validator => {0} is not present in Collection", name), LogType.Application);
            return null;
        }

        #endregion public methods

        #region private methods

        /// <summary>
        /// Subscription Handler
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="eventArgs">event args</param>
        private void OnValidatorSubscriptionEvent(object sender, ReadResultItemsEventArgs eventArgs)
        {
            // Every registered validator is offered each batch, not only the validators named when
            // this subscription was made; GetValidatorValues decides what each one receives.
            if ((eventArgs == null) || (eventArgs.Response == null) || (_ValidatorDictionary == null))
            {
                return;
            }

            foreach (IValidator value in _ValidatorDictionary.Values)
            {
                if (value == null)
                {
                    continue;
                }

                // A validator whose items match nothing in this batch gets no UpdateValues call,
                // so it is never handed an empty list.
                DpiList<ReadResult> response = this.GetValidatorValues(eventArgs.Response, value);
                if ((response == null) || (response.Count == 0))
                {
                    continue;
                }

                value.UpdateValues(response);
            }
        }

        /// <summary>
        /// GetValidator Values
        /// </summary>
        /// <param name="response">subscription response</param>
        /// <param name="validator">validator</param>
        /// <returns>validator response</returns>
        private DpiList<ReadResult> GetValidatorValues(DpiList<ReadResult> response, IValidator validator)
        {
            if ((response == null) || (validator == null))
            {
                return null;
            }

            // The validator's item list is read again on every event rather than cached from
            // Subscribe.
            DpiList<ReadSpecifier> validatorItems = validator.GetValidatorItems();
            if ((validatorItems == null) || (validatorItems.Count == 0))
            {
                return null;
            }

            DpiList<ReadResult> filteredResponse = new DpiList<ReadResult>();
            foreach (ReadResult resItem in response)
            {
                if (resItem == null)
                {
                    continue;
                }

                // Matching uses exact, case-sensitive string equality on names. For example, if
                // the validator asks for A and B and the batch holds A, C, A, the result is both A
                // entries in batch order.
                ReadSpecifier validatorItem = validatorItems.Find(R => R.Name.Equals(resItem.Name));
                if (validatorItem == null)
                {
                    continue;
                }

                filteredResponse.Add(resItem);
            }           

            return filteredResponse;
        }

        #endregion private methods

        #region Disposable

        /// <summary>
        /// Dispose
        /// </summary>
        public void Dispose()
        {
            Dispose(true); GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Dispose
        /// </summary>
        /// <param name="disposable">true/false</param>
        protected virtual void Dispose(bool disposable)
        {
            // Every live subscription is unsubscribed first. After disposal, GetValidator and the
            // event handler return early on the null dictionary, and Initialize fails on the null
            // device.
            if (disposable)
            {
                foreach (string subscriptionId in new List<string>(_SubscriptionMap.Keys))
                {
                    Unsubscribe(subscriptionId);
                }

                if(_ValidatorDictionary != null)
                {
                    _ValidatorDictionary.Clear();
                    _ValidatorDictionary = null;
                }

                if (_Device != null)
                {
                    _Device = null;
                }
            }
        }

        #endregion Disposable
    }
}
