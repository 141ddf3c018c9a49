/*
 * Adapts a device definition to a client user interface: it builds data items from variable
 * definitions, keeps track of widgets, and passes read and write requests to an IFrameUi on a
 * worker thread. Initialize checks the package info, loads the FDA and UI configuration, sets up
 * features, formatters, validators and the control factory, and subscribes to feature and
 * formatter changes. It then starts the worker thread, so requests queued earlier wait until then.
 * Read and Write only enqueue work under _RequestQueueLock; the worker takes each request, calls
 * the frame UI, runs the caller's callback and completes the async operation. Going offline
 * cancels queued requests, and Dispose stops the worker loop and releases the managers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

using uDPI.Common;
using uDPI.Configuration;
using uDPI.Core;
using uDPI.Data;
using uDPI.Delegates;
using uDPI.Interfaces;
using uDPI.Localization;
using uDPI.Log;
using uDPI.UI;
using uDPI.UI.Validators;
using uDPI.Util;
using uDPI.DataAccess;
using uDPI.DataTypes;
using ProgressInfo = uDTM.Common.DataContracts.ProgressInfo;

using Microsoft.Practices.Unity;

namespace uDPI.Device
{
    /// <summary>
    /// Device used by the client side; besides the base device services it owns the widget
    /// registry, the data item cache, the validator manager and the queue that feeds the read/write
    /// worker thread.
    /// </summary>
    public class ClientDevice : DeviceBase, IClientDevice
    {
        /// <summary>
        /// Created on first use by InitializeValidators and set to null by Dispose; while it is
        /// null GetValidator returns null.
        /// </summary>
        private IValidatorManager _ValidatorManager = null;
        /// <summary>
        /// Data items keyed by name, filled by GetOrCreateDataItem and AddDataItem; a name already
        /// present is never replaced, so the first item stored under a name stays.
        /// </summary>
        private DataItemCollection _VariableCollection = null;
        /// <summary>
        /// Culture given at construction; used both to build the ResourceProvider and to load the
        /// language culture at the end of Initialize.
        /// </summary>
        private string _CurrentCulture;

        /// <summary>
        /// Frame UI that performs the actual reads, writes, dialogs and progress display; Dispose
        /// sets it to null, which is why every forwarding method checks it first.
        /// </summary>
        protected IFrameUi _FrameUi = null;

        /// <summary>
        /// Null after Dispose.
        /// </summary>
        public IFrameUi FrameUi
        {
            get { return _FrameUi; }
        }

        /// <summary>
        /// Set by InitializeUIConfiguration and kept even when loading the file fails; null before
        /// Initialize and after Dispose.
        /// </summary>
        protected UIConfiguration _UIConfiguration = null;
        /// <summary>
        /// Volatile because Start and Dispose write it on the caller's thread while the worker loop
        /// reads it on its own thread; the worker must see the change to leave its loop.
        /// </summary>
        protected volatile bool _IsStopped = false;
        /// <summary>
        /// Widgets keyed by Name; RefreshWidgets and RefreshFormattedValue walk it to push feature
        /// and formatter changes to active widgets.
        /// </summary>
        protected WidgetCollection _WidgetCollection = null;

        /// <summary>
        /// The one lock for every access to _RequestQueue: enqueue in Read and Write,
        /// GetNextRequest in the worker, and the removals in CancelRequest and CancelAllRequest.
        /// </summary>
        protected object _RequestQueueLock = null;
        /// <summary>
        /// Pending read and write requests; which one the worker gets next is decided by the
        /// queue's GetNextRequest.
        /// </summary>
        protected PriorityQueue<DPIRequest> _RequestQueue = null;

        /// <summary>
        /// This is the control factory instance used for creating controls.
        /// </summary>
        protected IControlFactory _ControlFactory = null;

        /// <summary>
        /// This holds the widget collection.
        /// </summary>
        public WidgetCollection WidgetCollection
        {
            // Null after Dispose.
            get { return _WidgetCollection; }
        }

        public UIConfiguration UIConfiguration
        {
            get { return _UIConfiguration; }
        }

        /// <summary>
        /// Exposes the logger held by the base device so widgets and other components can write to
        /// the same log.
        /// </summary>
        public ILogger Logger
        {
            get { return _Log; }
        }

        public IControlFactory ControlFactory
        {
            get { return _ControlFactory; }
        }

        /// <summary>
        /// Reports the frame UI's observer state, and false when there is no frame UI, for example
        /// after Dispose.
        /// </summary>
        public bool IsObserver
        {
            get
            {
                if (_FrameUi != null)
                        return _FrameUi.IsObserver();
                return false;
            }
        }

        public IValidatorManager ValidatorManager
        {
            get { return _ValidatorManager; }
        }

        /// <summary>
        /// Backing delegate for OnlineStateChangedEvent; invoked only from OnOnlineStateChange.
        /// </summary>
        protected OnlineStateChangeEventDelegate _OnlineStateChangedEvent = null;

        public event OnlineStateChangeEventDelegate OnlineStateChangedEvent
        {
            add { _OnlineStateChangedEvent += value; }
            remove { _OnlineStateChangedEvent -= value; }
        }

        #region "Construction/Intialization/Destruction"

        /// <summary>
        /// Stores the collaborators and creates the empty collections and queue, but does not start
        /// the worker thread; that happens at the end of Initialize. The resource provider is built
        /// from the culture and the base class's logger and package, then registered in the
        /// container as IResourceProvider so others resolving that interface get this instance.
        /// </summary>
        public ClientDevice(IFrameUi frameUi, DeviceType deviceDefinition, IDPIContainer container, string currentCulture) : base(container)
        {
            _FrameUi = frameUi;
            _DeviceDefinition = deviceDefinition;
            _CurrentCulture = currentCulture;
            _VariableCollection = new DataItemCollection();
            _WidgetCollection = new WidgetCollection();

            _RequestQueueLock = new object();

            _RequestQueue = new PriorityQueue<DPIRequest>();
            _ResourceProvider = new ResourceProvider(currentCulture, _Log, _Package);
            _DPIContainer.RegisterInstanceWithLifetimeManager<IResourceProvider>(_ResourceProvider);
         }

        /// <summary>
        /// Implementation\Overriden of <see cref="IDeviceBase.Initialize">
        /// </summary>
        public override bool Initialize()
        {
            bool ret = false;

            // Every check up to the resource dictionary returns false before any manager is set
            // up, events are subscribed or the worker thread is started.
            if (_DeviceDefinition == null)
            {
                _Log.Error("ClientDevice::Initialize:Device Initialization Failed. Device Definition is Null.", LogType.Application);
                return false;
            }

            if (_DeviceDefinition.PacakgeInfo == null)
            {
                _Log.Error("ClientDevice::Initialize: Device Initialization Failed. Client device definition not found in device registry.", LogType.Application);
                return false;
            }

            // check the FDA configuration 
            string fdaConfiguration = _DeviceDefinition.PacakgeInfo.FdaConfiguration;
            // A failure here stops initialization; CreateBindableDataItem later needs the FDA
            // configuration to map variable types to CLR types.
            ret = InitializeFDAConfiguration(fdaConfiguration);
            if (!ret)
            {
                // Debug.Assert stops only debug builds; in a release build this path just logs and
                // returns false.
                System.Diagnostics.Debug.Assert(false, "Failed to initialize th FDA Configuration xml");
                _Log.Error("ClientDevice :: Initialize :Device Initialization Failed. Failed to initialize th FDA Configuration", LogType.Application);
                return false;
            }
            // check the UI configuration
            if (_DeviceDefinition.PacakgeInfo.UIConfiguration == null)
            {
                _Log.Error("ClientDevice::Initialize: Device Initialization Failed. UI Configuration path not found in device registry.", LogType.Application);
                return false;
            }

            string deviceConfigFile = _DeviceDefinition.PacakgeInfo.UIConfiguration;
            // UI configuration load failure also aborts initialization; the path was checked only
            // for null above, an empty path is rejected inside InitializeUIConfiguration.
            ret = InitializeUIConfiguration(deviceConfigFile);
            if (!ret)
            {
                System.Diagnostics.Debug.Assert(false, "Failed to initialize th UI Configuration xml");
                _Log.Error("ClientDevice :: Initialize :Device Initialization Failed. Failed to initialize th UI Configuration", LogType.Application);
                return false;
            }

            //check the resource dictionary
            string resourceDictionaryFilePath = string.Empty;
            // Only null is rejected here; the path itself is first used when the control factory
            // is initialized.
            if (_DeviceDefinition.PacakgeInfo.ResourceDictionary == null)
            {
                _Log.Error("ClientDevice::Initialize: Device Initialization Failed. Resource Dictionary not found in device registry.", LogType.Application);
                return false;
            }

            resourceDictionaryFilePath = _DeviceDefinition.PacakgeInfo.ResourceDictionary;
            #region Bindable items Initialization

            // Feature, formatter and validator failures are logged but do not abort; ret is
            // overwritten by each step, so the value returned at the end reflects only the control
            // factory.
            ret = InitializeFeatures();
            if (!ret)
            {
                _Log.Error("DeviceBase::InitializeFeatures:Failed to initialize the features", LogType.Application);
            }

            ret = InitializeFormatters();
            if (!ret)
            {
                _Log.Error("ClientDevice :: Initialize :: Failed to initialize the formatters", LogType.Application);
            }

            ret = InitializeValidators();
            if (!ret)
            {
                _Log.Error("ClientDevice :: Initialize : Failed to initialize Validators", LogType.Application);
            }

            #endregion Bindable items Initialization

            #region ControlFactory Initialization

            // The result of ControlFactory.Initialize becomes the return value of Initialize.
            _ControlFactory = new ControlFactory(_Log);
            ret = _ControlFactory.Initialize(_Package, resourceDictionaryFilePath);

            #endregion ControlFactory Initialization

            // Any feature change refreshes the controls of every active widget, and any formatter
            // change refreshes their formatted values; Dispose removes both handlers.
            _FeatureManager.FeatureValueChanged += OnFeatureValueChanged;
            _FormatterManager.FormatterValueChanged += OnFormatterValueChanged;
            _ResourceProvider.LoadLanguageCulture(this._CurrentCulture);
            // Start runs even when the control factory returned false, so the worker thread is
            // running whenever the required checks above passed; the caller learns of a factory
            // failure only through the return value.
            Start();

            return ret;
        }

        /// <summary>
        /// Implementation of <see cref="IClientDevice.InitializeUIConfiguration"/>
        /// </summary>
        public virtual bool InitializeUIConfiguration(string configFile)
        {
            bool ret = false;

            // The UI configuration is built from the type loader, so without it nothing is created
            // and false is returned.
            if (TypeLoader == null)
            {
                _Log.Error("ClientDevice :: InitializeUIConfiguration : Failed to create instance for DeviceConfiguration, Typeloader is null", LogType.Application);
                return ret;
            }

            _UIConfiguration = new UIConfiguration(TypeLoader, _Log);

            if (_UIConfiguration == null)
            {
                _Log.Error("ClientDevice :: InitializeUIConfiguration : Failed to initialize UI configuration, Deviceconfiguration is null", LogType.Application);
                return ret;
            }

            // Null or empty path returns false; _UIConfiguration has already been replaced by a
            // new, unloaded instance at this point.
            if (string.IsNullOrEmpty(configFile))
            {
                _Log.Error("ClientDevice :: InitializeUIConfiguration : Failed to initialize UI configuration, Configuration path is null", LogType.Application);
                return ret;
            }

            _Log.Info("ClientDevice :: InitializeUIConfiguration : Loading Device Configuration " + configFile, LogType.Application);

            // Returns the Load result as is; on failure the unloaded configuration stays assigned
            // to _UIConfiguration.
            ret = _UIConfiguration.Load(configFile);
            
            return ret;
        }

        #endregion Construction/Destruction/Intialization

        #region "Implementation of IClientDevice"

        /// <summary>
        /// Implementation Of <see cref="IClientDevice.GetOrCreateDataItem"/>
        /// </summary>
        public IDataItem GetOrCreateDataItem(string name, OperationMode mode)
        {
            // An existing item is returned regardless of mode, so the mode only matters for the
            // first call: creating "X" with one mode and asking again with another returns the
            // item built with the first mode.
            if (this.HasItem(name))
            {
                return this.GetDataItem(name);
            }

            IDataItem dataItem = CreateBindableDataItem(name, mode);

            // A failed creation is not cached, so the next call for the same name tries again and
            // logs again.
            if (dataItem == null)
            {
                _Log.Error("ClientDevice::GetOrCreateVariable:Failed to create bindable dataItem, return null", LogType.Application);
                return null;
            }
            this.AddDataItem(dataItem);
            return dataItem;
        }

        /// <summary>
        /// Implementation Of <see cref="IClientDevice.AddDataItem"/>
        /// </summary>
        public void AddDataItem(IDataItem dataItem)
        {
            // A duplicate name is ignored without notice; the item already stored under that name
            // stays.
            if (this.HasItem(dataItem.Name) == false)
            {
                if (this._VariableCollection != null)
                {
                    this._VariableCollection.Add(dataItem);
                }
            }
        }

        /// <summary>
        /// Implementation Of <see cref="IClientDevice.GetDataItem"/>
        /// </summary>
        public IDataItem GetDataItem(string name)
        {
            // Null or empty names yield null with a warning instead of reaching the collection
            // lookup.
            if (string.IsNullOrEmpty(name))
            {
                _Log.Warning("DeviceBase :: GetVariable : Failed to get variable, Argument (variable name) is null", LogType.Application);
                return null;
            }

            // Contains is checked first so an unknown name yields null instead of relying on the
            // indexer's behaviour for a missing key.
            if (_VariableCollection != null && _VariableCollection.Contains(name))
            {
                return _VariableCollection[name];
            }

            return null;
        }

        /// <summary>
        /// Implementation Of <see cref="IClientDevice.HasVariable"/>
        /// </summary>
        public bool HasItem(string name)
        {
            // Null or empty names count as absent; AddDataItem and GetOrCreateDataItem rely on
            // this check to skip duplicates.
            if (string.IsNullOrEmpty(name))
            {
                _Log.Warning("DeviceBase :: HasVariable : Failed to check variable in variableCollection, variable name is null", LogType.Application);
                return false;
            }

            if (_VariableCollection != null && _VariableCollection.Contains(name))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        // Implementation of <see cref="IClientDevice.CreateBindableDataItem"/>
        /// </summary>
        public IDataItem CreateBindableDataItem(string dataItemName, OperationMode operationMode)
        {
            // Builds a new item without storing it: the name is resolved to a variable definition,
            // its TypeOf is mapped to a CLR type by the FDA configuration, and that type is
            // constructed by reflection. Every failure path logs and returns null.
            IDataItem dataItem = null;
            object bindableItemInstance = null;

            if (string.IsNullOrEmpty(dataItemName))
            {
                _Log.Error("ClientDevice::CreateBindableDataItem: Failed to Create DataItem. dataItemName is empty or Null", LogType.Application);
                return dataItem;
            }

            //create the Bindable Item instance
            VariableDefinition varDef = GetVariableDefinition(dataItemName);

            if (varDef == null)
            {
                _Log.Error(string.Format("ClientDevice::CreateBindableDataItem: Failed to Create DataItem. Could not found data item definition for {0}", dataItemName), LogType.Application);
                return dataItem;
            }

            if (this.FDADeviceConfiguration == null)
            {
                _Log.Error("ClientDevice::CreateBindableDataItem:Failed to Create DataItem. FDADeviceConfiguration is Null", LogType.Application);
                return dataItem;
            }

            Type bindableItemType = FDADeviceConfiguration.GetConfigElementType(varDef.TypeOf);

            if (bindableItemType == null)
            {
                _Log.Error("ClientDevice::CreateBindableDataItem:Failed to Create DataItem. bindableItemType is Null", LogType.Application);
                return dataItem;
            }

            if (this._ResourceProvider == null)
            {
                _Log.Error("ClientDevice::CreateBindableDataItem:Failed to Create DataItem. ResourceProvider is Null", LogType.Application);
                return dataItem;
            }

            try
            {
                // Activator needs a public constructor on the mapped type that accepts
                // (definition, device, resource provider, logger, mode) in this order; a missing
                // constructor or an exception inside it is caught below and turns into a null
                // result.
                bindableItemInstance = Activator.CreateInstance(bindableItemType, varDef, this, this._ResourceProvider, _Log, operationMode);
            }
            catch (Exception ex)
            {
                _Log.Exception(string.Format("ClientDevice::CreateBindableDataItem: Failed to create data item instance for the type {0} and definition {1}", bindableItemType, varDef.Name), ex, LogType.Application);
                return dataItem;
            }

            if (bindableItemInstance == null)
            {
                _Log.Error(string.Format("ClientDevice::CreateBindableDataItem: Failed to Create Data Iteminstance for the type {0} and definition {1}", bindableItemType, varDef.Name), LogType.Application);
                return dataItem;
            }

            // The as cast yields null without a log when the created type does not implement
            // IDataItem.
            dataItem = bindableItemInstance as IDataItem;

            return dataItem;
        }

        #endregion "Implementation of IClientDevice"

        #region "Feature handling (overridden from DeviceBase)"

        /// <summary>
        /// refer <see cref="IDeviceBase.IsFeatureEnabled"/>
        /// </summary>
        public override bool IsFeatureEnabled(string name)
        {
            //obtain the FeatureManager Instance and check whether the featuere is enabled
            if (string.IsNullOrEmpty(name))
            {
                _Log.Error("DeviceBase :: IsFeatureEnabled : Failed to check condition, argument is null", LogType.Application);
                return false;
            }

            // With no feature manager every feature is reported as disabled.
            if (_FeatureManager == null)
            {
                _Log.Error(string.Format("DeviceBase :: IsFeatureEnabled : Failed to check condition for {0} feature, Feature Manager is null", name), LogType.Application);
                return false;
            }

            // The feature manager makes the actual decision; this method only guards the argument
            // and the manager.
            return _FeatureManager.IsFeatureEnabled(name);
        }

        /// <summary>
        /// refer <see cref="IDeviceBase.IsFeatureSetMatch"/>
        /// </summary>
        public override bool IsFeatureSetMatch(string expressionString)
        {
            if (string.IsNullOrEmpty(expressionString))
            {
                _Log.Error("DeviceBase :: IsFeatureSetMatch : Failed to match expression, argument is null", LogType.Application);
                return false;
            }

            // With no feature manager no expression matches.
            if (_FeatureManager == null)
            {
                _Log.Error(string.Format("DeviceBase :: IsFeatureSetMatch : Failed to match expression, expressionString {0}, Feature Manager is null", expressionString), LogType.Application);
                return false;
            }

            return _FeatureManager.IsFeatureSetMatch(expressionString);
        }

        /// <summary>
        /// Call back function for the the featureValueChange event
        /// </summary>
        /// <param name="featureName"></param>
        private void OnFeatureValueChanged(string featureName)
        {
            // The feature name is not used; every feature change refreshes all active widgets.
            RefreshWidgets();
        }

        #endregion "Feature handling (overridden from DeviceBase)"

        #region "Formatters handling (overridden from DeviceBase)"

        /// <summary>
        /// refer <see cref="IDeviceBase.GetFormattedText"/>
        /// </summary>
        public override string GetFormattedText(string formatterType, object value, string formatString)
        {
            // A null value or empty formatter type yields an empty string rather than an error,
            // logged only at debug level.
            if (string.IsNullOrEmpty(formatterType) || value == null)
            {
                _Log.Debug("DeviceBase :: GetFormatterText : Error getting the formatted text, argument is null returning empty string", LogType.Application);
                return string.Empty;
            }

            if (_FormatterManager == null)
            {
                _Log.Debug("DeviceBase :: GetFormatterText : Error getting the formatted text, Formatter Manager pointer is null", LogType.Application);
                return string.Empty;
            }

            // formatString is passed on unchecked and may be null.
            return _FormatterManager.GetFormattedText(formatterType, value, formatString);
        }

        public void RefreshFormattedValue()
        {
            if (_WidgetCollection == null)
            {
                _Log.Debug("ClientDevice::RefreshFormattedValue:Failed to refresh widgets, _WidgetCollection is null", LogType.Application);
                return;
            }

            // ToList copies the widgets first, so widgets added or removed while refreshing do not
            // disturb the loop; null and inactive widgets are skipped.
            _WidgetCollection.ToList().ForEach(W =>
            {
                if (W != null && W.IsActive)
                {
                    W.RefreshFormattedValue();
                }
            });
        }

        /// <summary>
        /// Callback function for the FormatterValueChange event
        /// </summary>
        /// <param name="formatterName"></param>
        private void OnFormatterValueChanged(string formatterName)
        {
            // Received from Frame UI should notify to user interface to update the text box
            RefreshFormattedValue();
        }
        #endregion Formatters handling (overridden from DeviceBase)

        #region "Validators handling"

        /// <summary>
        /// Helper function which takes care of initializing the validator manager
        /// </summary>
        /// <returns></returns>
        protected bool InitializeValidators()
        {
            // The manager is created only once; a second call re-runs Initialize on the same
            // instance.
            if (_ValidatorManager == null)
                _ValidatorManager = new ValidatorManager(this, this._Log);

            return _ValidatorManager.Initialize();
        }

        /// <summary>
        /// Implementation of <see cref="IClientDevice.GetValidator"/>
        /// </summary>
        public IValidator GetValidator(string name)
        {
            // Null before Initialize and after Dispose.
            if(_ValidatorManager == null)
                return null;

            return _ValidatorManager.GetValidator(name);
        }
        #endregion "Validators handling"

        #region "Widgets handling"
        /// <summary>
        /// Implementation of IClientDevice.AddWidget
        /// </summary>
        public void AddWidget(IWidgetController widget)
        {
            // Uniqueness is by Name: a second widget with the same name is silently ignored and
            // the first one stays registered.
            if (widget != null)
            {
                //before adding check for existence&duplicates
                if (!_WidgetCollection.Contains(widget.Name))
                {
                    _WidgetCollection.Add(widget);
                }
            }
        }

        /// <summary>
        /// Implementation of IDeviceBase.RemoveWidget
        /// </summary>
        public void RemoveWidget(IWidgetController widget)
        {
            // A widget whose name is not registered is ignored; removal goes by name, so any
            // registered widget with that name is removed.
            if (widget != null && widget.Name != null)
            {
                if (_WidgetCollection != null && _WidgetCollection.Contains(widget.Name))
                {
                    _WidgetCollection.Remove(widget.Name);
                }
            }
        }

        /// <summary>
        /// Implementation of IClientDevice.GetWidget
        /// </summary>
        public IWidgetController GetWidget(string name)
        {
            // Returns null when no widget has that name.
            IWidgetController ret = null;
            if (_WidgetCollection.Contains(name))
            {
                ret = _WidgetCollection[name];
            }
            return ret;
        }

        /// <summary>
        /// Impelementation of IClientDevice.RemoveAllWidgets
        /// </summary>
        public void RemoveAllWidgets()
        {
            // Disposes the collection and then empties it; the same collection instance stays in
            // the field afterwards.
            _WidgetCollection.Dispose();
            _WidgetCollection.Clear();
        }

        /// <summary>
        /// Implementation of IFrameDevice.RefreshWidgets
        /// </summary>
        public void RefreshWidgets()
        {
            if (_WidgetCollection == null)
            {
                _Log.Debug("ClientDevice::RefreshWidgets:Failed to refresh widgets, _WidgetCollection is null", LogType.Application);
                return;
            }

            // Works on a copy for the same reason as RefreshFormattedValue; only active widgets
            // are asked to refresh their controls.
            _WidgetCollection.ToList().ForEach(W =>
            {
                if (W != null && W.IsActive)
                {
                    W.RefreshControls();
                }
            });
        }

        #endregion Widgets handling

        #region "Read/Write Methods"

        /// <summary>
        /// refer <see cref="IDeviceBase.Read"/>
        /// </summary>
        public override IAsyncResult Read(OperationContext context, DpiList<ReadSpecifier> itemsToRead, DeviceReadCallback readCallback, AsyncCallback callback, object asyncState)
        {
            // The async operation is created first so that argument errors are reported through it
            // instead of being thrown; the caller always gets an IAsyncResult back, and a null or
            // empty list completes it with an ArgumentException.
            DpiAsyncOperation asyncOperation = new DpiAsyncOperation(callback, asyncState);

            if (itemsToRead == null || itemsToRead.Count <= 0)
            {
                _Log.Error("ClientDevice::Read:Failed to read the request parameters, invalid arguments received", LogType.Application);
                asyncOperation.HandleException(new ArgumentException("itemsToRead"));
                return asyncOperation;
            }

            DPIReadRequest readRequest = new DPIReadRequest(itemsToRead, context, readCallback, asyncOperation);

            if (readRequest == null)
            {
                _Log.Error("ClientDevice::Read:Failed to read the request parameters, unable to prepare the readRequest.", LogType.Application);
                asyncOperation.HandleException(new InvalidOperationException("ReadRequest is null"));
                return asyncOperation;
            }

            // Only enqueues; the frame UI read, the readCallback and completion all happen later
            // on the worker thread, not on the caller's thread.
            lock (_RequestQueueLock)
            {
                _RequestQueue.Enqueue(readRequest);
            }
            return asyncOperation;
        }

        /// <summary>
        /// implementation of Write of <see cref="IDeviceBase.Write"/>
        ///
        /// </summary>
        public override IAsyncResult Write(OperationContext context, DpiList<WriteSpecifier> itemsToWrite, DeviceWriteCallback callback, AsyncCallback asyncCallback, object asyncState)
        {
            // Same pattern as Read: an empty or null list is reported through the returned
            // operation with an ArgumentException, never thrown.
            DpiAsyncOperation asyncOperation = new DpiAsyncOperation(asyncCallback, asyncState);

            if (itemsToWrite == null || itemsToWrite.Count <= 0)
            {
                _Log.Error("ClientDevice::Write:Failed to write the request parameters, invalid arguments received", LogType.Application);
                asyncOperation.HandleException(new ArgumentException("itemsToWrite"));
                return asyncOperation;
            }

            DPIWriteRequest writeRequest = new DPIWriteRequest(itemsToWrite, context, callback, asyncOperation);

            if (writeRequest == null)
            {
                _Log.Error("ClientDevice::Write:Failed to read the request parameters, unable to prepare the Write Request.", LogType.Application);
                asyncOperation.HandleException(new InvalidOperationException("WriteRequest is null"));
                return asyncOperation;
            }

            // The write is only queued here; the frame UI write and the callback run later on the
            // worker thread.
            lock (_RequestQueueLock)
            {
                _RequestQueue.Enqueue(writeRequest);
            }

            return asyncOperation;
        }

        /// <summary>
        /// Runs on the worker thread and calls the frame UI synchronously; readResults receives
        /// whatever the frame UI sets through the out parameter.
        /// </summary>
        private void ExecuteRequest(DPIReadRequest readRequest)
        {
            DpiList<ReadResult> readResults = null;

            if (readRequest == null)
            {
                _Log.Error("ClientDevice :: ExecuteRequest(Read) : Failed to execute request, readRequest is null", LogType.Application);
                return;
            }

            if (readRequest.ReadSpecifiers == null)
            {
                _Log.Error("ClientDevice :: ExecuteRequest(Read) : Failed to execute request, itemsToRead Collection is empty", LogType.Application);
                return;
            }

            // Copying the field to a local means a concurrent Dispose that sets _FrameUi to null
            // between the check and the call cannot cause a null reference here.
            IFrameUi frameUi = _FrameUi;
            if (frameUi == null)
            {
                _Log.Error("ClientDevice::ExecuteRequest(Read):Failed to execute request, IFrameUi instance is null", LogType.Application);
                return;
            }

            frameUi.Read(readRequest.Context, readRequest.ReadSpecifiers, out readResults);

            // The callback gets the results before the async operation is completed, so anyone
            // waiting on completion knows the callback has already run.
            if (readRequest.ReadCallback != null)
            {
                readRequest.ReadCallback(readResults);
            }

            if (readRequest.AsyncResult != null)
            {
                readRequest.AsyncResult.Complete();
            }
        }

        /// <summary>
        /// This is the helper method for Executing the write requests by making bastch out of DPIRequests
        /// </summary>
        /// <param name="writeRequest"></param>
        private void ExecuteRequest(DPIWriteRequest writeRequest)
        {
            // Counterpart of the read overload, chosen by the worker loop according to the
            // request's runtime type.
            DpiList<WriteResult> writeResults = null;

            if (writeRequest == null)
            {
                _Log.Error("DataSource :: ExecuteRequest(Write) : Failed to execute request, writeRequest is null", LogType.Application);
                return;
            }

            if (writeRequest.WriteSpecifiers == null)
            {
                _Log.Error("DataSource :: ExecuteRequest(Write) : Failed to execute request, ItemsToWrite Collection is empty", LogType.Application);
                return;
            }

            // Local copy for the same reason as in the read overload: Dispose may null the field
            // on another thread.
            IFrameUi frameUi = _FrameUi;
            if (frameUi == null)
            {
                _Log.Error("ClientDevice::ExecuteRequest(Write):Failed to execute request, IFrameUi instance is null", LogType.Application);
                return;
            }

            frameUi.Write(writeRequest.Context, writeRequest.WriteSpecifiers, out writeResults);

            // As with reads, the write callback runs before the operation is marked complete.
            if (writeRequest.WriteCallback != null)
            {
                writeRequest.WriteCallback(writeResults);
            }

            if (writeRequest.AsyncResult != null)
            {
                writeRequest.AsyncResult.Complete();
            }
        }

        /// <summary>
        /// Each call starts another thread that runs the worker loop; the Guid only makes the
        /// thread name unique. A new Thread is a foreground thread by default, so it keeps the
        /// process alive until _IsStopped is set.
        /// </summary>
        protected void Start()
        {
            _IsStopped = false;
            Thread asyncReadWriteThread = new Thread(AsyncReadWrite);
            asyncReadWriteThread.Name = "ReadWriteThread:" + Guid.NewGuid().ToString();
            asyncReadWriteThread.Start();
        }

        /// <summary>
        /// Polling loop: it sleeps 1 ms on every pass, even when requests are waiting, and holds
        /// the lock only while taking the next request, so Read and Write are not blocked while a
        /// frame UI call runs.
        /// </summary>
        private void AsyncReadWrite()
        {
            while (!_IsStopped)
            {
                Thread.Sleep(1);
                DPIRequest queueItem = null;
                lock (_RequestQueueLock)
                {
                    queueItem = _RequestQueue.GetNextRequest();
                }

                // Requests without an async result are not executed, since there would be nothing
                // to complete or report an error to.
                if (queueItem == null || queueItem.AsyncResult == null)
                {
                    continue;
                }

                try
                {
                    // Dispatch on runtime type; a request that is neither a read nor a write is
                    // taken and ignored.
                    if (queueItem is DPIReadRequest)
                    {
                        var readRequest = queueItem as DPIReadRequest;
                        ExecuteRequest(readRequest);
                    }

                    else if (queueItem is DPIWriteRequest)
                    {
                        var writeRequest = queueItem as DPIWriteRequest;
                        ExecuteRequest(writeRequest);
                    }
                }
                catch (Exception e)
                {
                    // A failing frame or callback fails its own request only, and the worker goes on.
                    _Log.Exception("ClientDevice::AsyncReadWrite:Failed to execute request", e, LogType.Application);
                    // Routes the exception to whoever waits on that operation instead of letting
                    // it end the worker thread.
                    queueItem.AsyncResult.HandleException(e);
                }
            }
        }

        /// <summary>
        /// Refer IDeviceBase.CancelRequest
        /// </summary>
        public override void CancelRequest(IAsyncResult asyncResult, OperationMode operationMode)
        {
            // Only operations created by Read or Write can be cancelled; any other IAsyncResult is
            // ignored without error.
            DpiAsyncOperation asyncOperation = asyncResult as DpiAsyncOperation;

            if (asyncOperation == null)
            {
                return;
            }

            lock (_RequestQueueLock)
            {
                // Searches a copy for the request whose async operation has the same Id, then
                // removes that request from the live queue under the same lock the worker uses.
                List<DPIRequest> allQueueItems = _RequestQueue.QueueItems.ToList();
                DPIRequest requestToCancel = allQueueItems.Find(R => (R.AsyncResult.Id.Equals(asyncOperation.Id)));
                _RequestQueue?.QueueItems.Remove(requestToCancel);
            }

            // The operation is cancelled even when no queued request matched, for example when the
            // worker has already taken it; operationMode is not consulted.
            asyncOperation.Cancel();
        }

        #endregion "Read/Write Methods"

        #region "UI API Handling"

        /// <summary>
        /// Implementation of IClientDevice.ShowMessageBox(1)
        /// </summary>
        public MessageBoxResult ShowMessageBox(string messageBoxText)
        {
            // A missing frame UI or empty text returns buttonCancel, so callers see a failure to
            // show the dialog the same way as the user pressing Cancel.
            if (_FrameUi == null)
            {
                _Log.Error("ClientDevice::ShowMessageBox:Failed to show message box to user, IFrameUi instance is null", LogType.Application);
                return MessageBoxResult.buttonCancel;
            }

            if (string.IsNullOrEmpty(messageBoxText))
            {
                _Log.Error("ClientDevice::ShowMessageBox:Failed to show message box to user, Invalid input arguments.", LogType.Application);
                return MessageBoxResult.buttonCancel;
            }

            return _FrameUi.ShowMessageBox(messageBoxText);
        }

        /// <summary>
        /// Implementation of IClientDevice.ShowMessageBox(2)
        /// </summary>
        public MessageBoxResult ShowMessageBox(string messageBoxText, string caption)
        {
            // Same guards as the one-argument overload; the caption is passed on without checking.
            if (_FrameUi == null)
            {
                _Log.Error("ClientDevice::ShowMessageBox:Failed to show message box to user, IFrameUi instance is null", LogType.Application);
                return MessageBoxResult.buttonCancel;
            }

            if (string.IsNullOrEmpty(messageBoxText))
            {
                _Log.Error("ClientDevice::ShowMessageBox:Failed to show message box to user, Invalid input arguments.", LogType.Application);
                return MessageBoxResult.buttonCancel;
            }

            return _FrameUi.ShowMessageBox(messageBoxText, caption);
        }

        /// <summary>
        /// Implementation of IClientDevice.ShowMessageBox(3)
        /// </summary>
        public MessageBoxResult ShowMessageBox(string messageBoxText, string caption, MessageButtons button)
        {
            // Same guards and buttonCancel fallback as the other overloads; only the message text
            // is validated.
            if (_FrameUi == null)
            {
                _Log.Error("ClientDevice::ShowMessageBox:Failed to show message box to user, IFrameUi instance is null", LogType.Application);
                return MessageBoxResult.buttonCancel;
            }

            if (string.IsNullOrEmpty(messageBoxText))
            {
                _Log.Error("ClientDevice::ShowMessageBox:Failed to show message box to user, Invalid input arguments.", LogType.Application);
                return MessageBoxResult.buttonCancel;
            }

            return _FrameUi.ShowMessageBox(messageBoxText, caption, button);
        }

        /// <summary>
        /// Implementation of IClientDevice.ShowMessageBox(4)
        /// </summary>
        public MessageBoxResult ShowMessageBox(string messageBoxText, string caption, MessageButtons button, MessageType messageType)
        {
            // Same buttonCancel fallback; caption, buttons and message type go to the frame UI
            // unchecked.
            if (_FrameUi == null)
            {
                _Log.Error("ClientDevice::ShowMessageBox:Failed to show message box to user, IFrameUi instance is null", LogType.Application);
                return MessageBoxResult.buttonCancel;
            }

            if (string.IsNullOrEmpty(messageBoxText))
            {
                _Log.Error("ClientDevice::ShowMessageBox:Failed to show message box to user, Invalid input arguments.", LogType.Application);
                return MessageBoxResult.buttonCancel;
            }

            return _FrameUi.ShowMessageBox(messageBoxText, caption, button, messageType);
        }

        /// <summary>
        /// Implementation of IClientDevice.ShowMessageBox(5)
        /// </summary>
        public MessageBoxResult ShowMessageBox(string msgContent, string title, MessageButtons msgBoxBtn, MessageType msgType, MessageBoxResult defaultResult)
        {
            // Even here the fallback is buttonCancel, not the supplied defaultResult;
            // defaultResult only reaches the frame UI.
            if (_FrameUi == null)
            {
                _Log.Error("ClientDevice::ShowMessageBox:Failed to show message box to user, IFrameUi instance is null", LogType.Application);
                return MessageBoxResult.buttonCancel;
            }

            if (string.IsNullOrEmpty(msgContent))
            {
                _Log.Error("ClientDevice::ShowMessageBox:Failed to show message box to user, Invalid input arguments.", LogType.Application);
                return MessageBoxResult.buttonCancel;
            }

            return _FrameUi.ShowMessageBox(msgContent, title, msgBoxBtn, msgType, defaultResult);
        }

        /// <summary>
        /// Implementation of IClientDevice.NotifyAuditTrailEvents
        /// </summary>
        public void NotifyAuditTrailEvents(DpiList<AuditTrailNotification> auditTrailNotification, string description, bool isOnlineNotification)
        {
            // A null notification list is rejected; description may be null and is passed on as
            // is.
            if (_FrameUi == null)
            {
                _Log.Error("ClientDevice::NotifyAuditTrailEvents:Failed to record the auditTrail Notifications, IFrameUi instance is null", LogType.Application);
                return;
            }

            if (auditTrailNotification == null)
            {
                _Log.Error("ClientDevice::NotifyAuditTrailEvents:Failed to record the auditTrail Notifications, Invalid input arguments", LogType.Application);
                return;
            }

            _FrameUi.NotifyAuditTrailEvents(auditTrailNotification, description, isOnlineNotification);
        }

        /// <summary>
        /// Implementation of IClientDevice.LaunchPopup
        /// </summary>
        public void LaunchPopup(string popupName)
        {
            // popupName is not checked; the frame UI receives it as given.
            if (_FrameUi == null)
            {
                _Log.Error("ClientDevice::LaunchPopup:Failed to launch a popup window, IFrameUi instance is null", LogType.Application);
                return;
            }

            _FrameUi.LaunchPopup(popupName);
        }

        /// <summary>
        /// Implementation of IClientDevice.LaunchMethod
        /// </summary>
        public void LaunchMethod(string methodName)
        {
            // methodName is not checked; the frame UI receives it as given.
            if (_FrameUi == null)
            {
                _Log.Error("ClientDevice::LaunchMethod:Failed to launch a method window, IFrameUi instance is null", LogType.Application);
                return;
            }

            _FrameUi.LaunchMethod(methodName);
        }

        /// <summary>
        /// Implementation of IClientDevice.ShowProgress
        /// </summary>
        public Guid ShowProgress(string message, CancelEventHandler cancelCallback)
        {
            // Guid.Empty signals that no progress display was opened, since the frame UI otherwise
            // supplies the identifier.
            if (_FrameUi == null)
            {
                _Log.Error("ClientDevice::ShowProgress:Failed to Show Progress, IFrameUi instance is null", LogType.Application);
                return Guid.Empty;
            }

            return _FrameUi.ShowProgress(message, cancelCallback);
        }

        /// <summary>
        /// Implementation of IClientDevice.UpdateProgress
        /// </summary>
        public void UpdateProgress(ProgressInfo progressInfo)
        {
            // Without a frame UI the update is dropped after logging.
            if (_FrameUi == null)
            {
                _Log.Error("ClientDevice::UpdateProgress:Failed to update the Progress data, IFrameUi instance is null", LogType.Application);
                return;
            }

            _FrameUi.UpdateProgress(progressInfo);
        }

        /// <summary>
        /// Implementation of IClientDevice.EndShowProgress
        /// </summary>
        public void EndShowProgress(ProgressInfo progressInfo)
        {
            // Without a frame UI the end of progress is dropped after logging.
            if (_FrameUi == null)
            {
                _Log.Error("ClientDevice::UpdateProgress:Failed to end the Progress data, IFrameUi instance is null", LogType.Application);
                return;
            }

            _FrameUi.EndShowProgress(progressInfo);
        }

        #endregion "UI API Handling"

        /// <summary>
        /// Utility method to clear all all pending request
        /// </summary>
        private void CancelAllRequest()
        {
            // Iterates a copy so requests can be removed from the live queue during the loop; each
            // removed request's operation is cancelled while the lock is held, and entries without
            // an async result stay in the queue.
            lock (_RequestQueueLock)
            {
                List<DPIRequest> allQueueItems = _RequestQueue.QueueItems.ToList();
                foreach (DPIRequest R in allQueueItems)
                {
                    if (R == null || R.AsyncResult == null)
                    {
                        continue;
                    }

                    _RequestQueue?.QueueItems.Remove(R);
                    R.AsyncResult.Cancel();
                }
            }
        }

        /// <summary>
        /// Going offline (false) first cancels every queued request and then raises the event, so
        /// handlers see an empty queue; going online only raises the event. Handlers run on the
        /// caller's thread.
        /// </summary>
        public void OnOnlineStateChange(bool state)
        {
            if (!state)
            {
                CancelAllRequest();
            }

            if (_OnlineStateChangedEvent != null)
            {
                _OnlineStateChangedEvent(state);
            }
        }

        /// <summary>
        /// Class disposable
        /// </summary>
        protected override void Dispose(bool disposable)
        {
            if (disposable)
            {
                // Set first so the worker loop ends at its next check; the thread is not joined,
                // so a request it already holds may still be finishing while the rest is torn
                // down.
                _IsStopped = true;

                if (this._WidgetCollection != null)
                {
                    // After this the widget collection is null, so AddWidget, GetWidget and
                    // RemoveAllWidgets must not be called on a disposed device.
                    this._WidgetCollection.Dispose();
                    this._WidgetCollection = null;
                }

                if (this._FrameUi != null)
                {
                    // Disposing the frame UI ends all forwarding; every UI method after this takes
                    // its null branch.
                    this._FrameUi.Dispose();
                    this._FrameUi = null;
                }

                if (this._UIConfiguration != null)
                {
                    this._UIConfiguration.Dispose();
                    this._UIConfiguration = null;
                }

                if (this._ValidatorManager != null)
                {
                    this._ValidatorManager.Dispose();
                    this._ValidatorManager = null;
                }

                if (this._FeatureManager != null)
                {
                    // The handler is removed before the manager is disposed so a late change event
                    // cannot call RefreshWidgets on a half-disposed device.
                    this._FeatureManager.FeatureValueChanged -= OnFeatureValueChanged;
                    this._FeatureManager.Dispose();
                    this._FeatureManager = null;
                }

                if (this._FormatterManager != null)
                {
                    // Same order as for the feature manager: unsubscribe, then dispose, then clear
                    // the field.
                    this._FormatterManager.FormatterValueChanged -= OnFormatterValueChanged;
                    this._FormatterManager.Dispose();
                    this._FormatterManager = null;
                }

                if (this._FDADeviceConfiguration != null)
                {
                    this._FDADeviceConfiguration.Dispose();
                    this._FDADeviceConfiguration = null;
                }

                // The type loader and control factory are only dropped, not disposed.
                _TypeLoader = null;
                _ControlFactory = null;
            }

            // The base class always gets its Dispose call, whether or not disposable is true.
            base.Dispose(disposable);
        }
    }
}
