/*
 * Wraps one device type so a host can drive it: the constructors build the resource provider and
 * empty item, widget and request collections, and Initialize then loads the FDA and UI
 * configurations, features, formatters, validators and the control factory in a fixed order. Data
 * flows through two IDataSource instances: an offline one built at construction from the registry
 * entry named offline, and an online one built by EnableCommunication from the entry named online.
 * Read, Write and CancelRequest pick between them by OperationMode. Upload runs on a thread-pool
 * thread, reading each command group online and copying the values to the offline source, while
 * download reads offline and writes online; both report through progress, abort and error
 * callbacks and finish a DpiAsyncOperation<bool>. Feature and formatter changes refresh the active
 * widgets, and dialogs, progress and audit notices are forwarded to the frame UI when one is set.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Text;
using System.Threading;
using uDPI.Cache;
using uDPI.Communication;
using uDPI.Configuration;
using uDPI.Core;
using uDPI.DataAccess;
using uDPI.DataTypes;
using uDPI.Delegates;
using uDPI.Interfaces;
using uDPI.Log;
using uDPI.Data;
using uDPI.Localization;
using uDPI.UI;
using uDPI.UI.Validators;
using uDPI.Util;
using Operations = uDPI.DataTypes.Operations;
using uDPI.Common;
using IDataItem = uDPI.Data.IDataItem;
using ProgressInfo = uDTM.Common.DataContracts.ProgressInfo;
using AbortMessage = uDTM.Common.DataContracts.AbortMessage;
using ProgressCallback = uDTM.Common.ProgressCallback;
using AbortCallback = uDTM.Common.AbortCallback;
using ErrorCallback = uDTM.Common.ErrorCallback;

namespace uDPI.Device
{

    /// <summary>
    /// Defines the DeviceModel class which initializes the device from its registry definition (FDA configuration, UI configuration, resource dictionary),
    /// manages data items, widgets and validators, and provides online / offline read, write, upload and download access to the device parameters.
    /// </summary>
    /// 
    public class DeviceModel : DeviceBase, IServerDevice, IClientDevice
    {

        #region Public Fields

        /// <summary>
        /// Exposes the frame UI passed to the constructor; it is null when none was given, and
        /// Dispose disposes it and sets it back to null.
        /// </summary>
        public IFrameUi FrameUi { get { return _FrameUi; } }

        public WidgetCollection WidgetCollection { get { return _WidgetCollection; } }

        public UIConfiguration UIConfiguration { get { return _UIConfiguration; } }

        /// <summary>
        /// Returns the logger held by the base class, the same instance that data items and data
        /// sources receive as a constructor argument when they are created here.
        /// </summary>
        public ILogger Logger { get { return _Log; } }

        public IControlFactory ControlFactory
        {
            get { return _ControlFactory; }
        }

        /// <summary>
        /// Null until Initialize runs InitializeValidators, and null again after Dispose.
        /// </summary>
        public IValidatorManager ValidatorManager
        {
            get { return _ValidatorManager; }
        }

        /// <summary>
        /// Returns whether the frame UI runs as an observer; false when no frame UI is set.
        /// </summary>
        public bool IsObserver
        {
            // Queries the frame UI on every read instead of caching the answer.
            get
            {
                if (_FrameUi != null)
                {
                    return _FrameUi.IsObserver();
                }

                return false;
            }
        }

        #endregion

        #region Event Handler.

        /// <summary>
        /// Forwards subscriptions to the private delegate field, which OnOnlineStateChange invokes
        /// with the new state, after cancelling queued requests when the state drops to false.
        /// </summary>
        public event OnlineStateChangeEventDelegate OnlineStateChangedEvent
        {
            add
            {
                _OnlineStateChangedEvent += value;
            }
            remove
            {
                _OnlineStateChangedEvent -= value;
            }
        }

        #endregion

        #region Protected

        /// <summary>
        /// Built by InitializeDataSource from the registry entry named offline; stays null when the
        /// constructor without a channel was used or that setup failed, and offline Read and Write
        /// then return null.
        /// </summary>
        protected IDataSource _OfflineDataSource = null;
        /// <summary>
        /// Built by EnableCommunication and released by DisableCommunication; while it is null,
        /// online Read and Write return null and every bulk upload or download aborts.
        /// </summary>
        protected IDataSource _OnlineDataSource = null;
        /// <summary>
        /// Signalled by OnFeaturesReadComplete to release the thread blocked in ReadFeatureManager;
        /// created lazily on first use and closed in Dispose.
        /// </summary>
        private AutoResetEvent _FeatureResetEvent = null;
        /// <summary>
        /// Signalled by OnFormattersReadComplete to release the thread blocked in
        /// ReadFormatterManager; created lazily and closed in Dispose.
        /// </summary>
        private AutoResetEvent _FormatterResetEvent = null;
        private IValidatorManager _ValidatorManager = null;
        /// <summary>
        /// Holds data items keyed by name; AddDataItem keeps only the first item stored under a
        /// given name.
        /// </summary>
        private DataItemCollection _VariableCollection = null;
        protected UIConfiguration _UIConfiguration = null;
        protected volatile bool _IsStopped = false;
        protected WidgetCollection _WidgetCollection = null;
        /// <summary>
        /// Guards _RequestQueue while CancelAllRequest copies it and removes entries.
        /// </summary>
        protected object _RequestQueueLock = null;
        /// <summary>
        /// Pending DPIRequest entries whose async results CancelAllRequest cancels when the device
        /// goes offline.
        /// </summary>
        protected PriorityQueue<DPIRequest> _RequestQueue = null;
        protected IControlFactory _ControlFactory = null;
        protected OnlineStateChangeEventDelegate _OnlineStateChangedEvent = null;
        /// <summary>
        /// Culture name given to the constructor; used for the resource provider and loaded again
        /// at the end of Initialize.
        /// </summary>
        private string _CurrentCulture;
        protected IFrameUi _FrameUi;

        #endregion

        #region Ctors
        /// <summary>
        /// Reads _Log and _Package while building the resource provider, so both must already be
        /// set when the base constructor returns. The provider instance is registered in the
        /// container under IResourceProvider. No data source is created here: the offline source
        /// comes only from the constructor that takes a channel, and the online one only from
        /// EnableCommunication.
        /// </summary>
        public DeviceModel(DeviceType deviceType, IDPIContainer container, string currentCulture, IFrameUi frameUi)
            : base(container)
        {
            _DeviceDefinition = deviceType;
            _CurrentCulture = currentCulture;
            this._DPIContainer = container;
            _ResourceProvider = new ResourceProvider(currentCulture, _Log, _Package);
            _FrameUi = frameUi;
            _DPIContainer.RegisterInstanceWithLifetimeManager<IResourceProvider>(this._ResourceProvider);
            // Starts empty; items are added lazily through GetOrCreateDataItem or AddDataItem.
            _VariableCollection = new DataItemCollection(); //collection of data Items created
            _WidgetCollection = new WidgetCollection();
            _RequestQueueLock = new object();
            _RequestQueue = new PriorityQueue<DPIRequest>();
        }

        /// <summary>
        /// Runs the other constructor first, so the collections and resource provider exist, then
        /// builds the offline data source from the channel. A failure there is only logged, so
        /// construction still succeeds and the object is left with no offline source.
        /// </summary>
        public DeviceModel(DeviceType deviceType, IDPIContainer container, ICommunicationChannel communicationChannel, string currentCulture, IFrameUi frameUi)
            : this(deviceType, container, currentCulture, frameUi)
        {
            InitializeDataSource(communicationChannel);
        }

        #endregion

        #region Initialization

        #region base override
        /// <summary>
        /// Validates the registry package step by step and returns false at the first missing
        /// piece: the definition, its package info, the FDA configuration path and its load, the UI
        /// configuration path and its load, and then the resource dictionary path. After that,
        /// failures in features, formatters and validators are only logged, because each step
        /// reassigns ret. The value finally returned is the result of the control factory's
        /// Initialize. The culture is loaded last, after the change handlers are attached.
        /// </summary>
        public override bool Initialize()
        {
            bool ret = false;

            if (_DeviceDefinition == null)
            {
                _Log.Error("DeviceModel::Initialize:Device Initialization Failed. Device Definition is Null.", LogType.Application);
                return false;
            }

            if (_DeviceDefinition.PacakgeInfo == null)
            {
                _Log.Error("DeviceModel::Initialize: Device Initialization Failed. Client device definition not found in device registry.", LogType.Application);
                return false;
            }


            if (_DeviceDefinition.PacakgeInfo.FdaConfiguration == null)
            {
                _Log.Error("DeviceModel::Initialize: Device Initialization Failed. UI Configuration path not found in device registry.", LogType.Application);
                return false;
            }

            string fdaConfig = _DeviceDefinition.PacakgeInfo.FdaConfiguration;

            ret = InitializeFDAConfiguration(fdaConfig);
            if (ret == false)
            {
                _Log.Error(string.Format("DeviceModel::Initialize:Device Initialization Failed. Failed to initialize th FDA Configuration {0}", fdaConfig), LogType.Application);
                return false;
            }

            if (_DeviceDefinition.PacakgeInfo.UIConfiguration == null)
            {
                _Log.Error("DeviceModel::Initialize: Device Initialization Failed. UI Configuration path not found in device registry.", LogType.Application);
                return false;
            }

            string uiConfig = _DeviceDefinition.PacakgeInfo.UIConfiguration;

            ret = InitializeUIConfiguration(uiConfig);
            if (ret == false)
            {
                _Log.Error("DeviceModel :: Initialize :Device Initialization Failed. Failed to initialize th UI Configuration", LogType.Application);
                return false;
            }

            // The dictionary path is checked here but used only further down, when the control
            // factory is initialized after features, formatters and validators.
            string resourceDictionary = string.Empty;
            if (_DeviceDefinition.PacakgeInfo.ResourceDictionary == null)
            {
                _Log.Error("DeviceModel::Initialize: Device Initialization Failed. Resource Dictionary not found in device registry.", LogType.Application);
                return false;
            }
            resourceDictionary = _DeviceDefinition.PacakgeInfo.ResourceDictionary;
            // From here on, a false result is logged but does not stop initialization.
            ret = this.InitializeFeatures();
            if (ret == false)
            {
                _Log.Error("DeviceModel::Initialize:Failed to initialize the features", LogType.Application);
            }
            ret = this.InitializeFormatters();
            if (ret == false)
            {
                _Log.Error("DeviceModel::Initialize:Failed to initialize the formatters", LogType.Application);
            }
            ret = this.InitializeValidators();
            if (ret == false)
            {
                _Log.Error("DeviceModel :: Initialize : Failed to initialize Validators", LogType.Application);
            }
            // A new control factory replaces the old one on every Initialize call, and its
            // Initialize result becomes this method's return value.
            _ControlFactory = new ControlFactory(_Log);
            ret = _ControlFactory.Initialize(_Package, resourceDictionary);
            // Feature changes trigger a full control refresh of the active widgets, while
            // formatter changes only refresh their formatted values.
            _FeatureManager.FeatureValueChanged += OnFeatureValueChanged;
            _FormatterManager.FormatterValueChanged += OnFormatterValueChanged;
            //setting the client localization
            _ResourceProvider.LoadLanguageCulture(_CurrentCulture);
            return ret;
        }
        /// <summary>
        /// Needs the base TypeLoader to build the UIConfiguration. Returns false without loading
        /// when TypeLoader is null or when configFile is null or empty; otherwise it returns
        /// whatever Load reports. The configuration object is replaced before the path is checked,
        /// so an empty path still leaves a new, unloaded instance in _UIConfiguration.
        /// </summary>
        public virtual bool InitializeUIConfiguration(string configFile)
        {
            bool ret = false;
            if (TypeLoader == null)
            {
                _Log.Error("DeviceModel :: InitializeUIConfiguration : Failed to create instance for DeviceConfiguration, Typeloader is null", LogType.Application);
                return ret;
            }

            _UIConfiguration = new UIConfiguration(TypeLoader, _Log);
            if (_UIConfiguration == null)
            {
                _Log.Error("DeviceModel :: InitializeUIConfiguration : Failed to initialize UI configuration, Deviceconfiguration is null", LogType.Application);
                return ret;
            }

            if (string.IsNullOrEmpty(configFile))
            {
                _Log.Error("DeviceModel :: InitializeUIConfiguration : Failed to initialize UI configuration, Configuration path is null", LogType.Application);
                return ret;
            }
            _Log.Info("DeviceModel :: InitializeUIConfiguration : Loading Device Configuration " + configFile, LogType.Application);
            return _UIConfiguration.Load(configFile);
        }
        #endregion

        #endregion

        #region Feature Manager

        /// <summary>
        /// Returns false, with a log entry, for an empty name or a missing feature manager; a
        /// caller sees the same result as for a disabled feature.
        /// </summary>
        public override bool IsFeatureEnabled(string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                _Log.Error("DeviceBase :: IsFeatureEnabled : Failed to check condition, argument is null", LogType.Application);
                return false;
            }

            if (_FeatureManager == null)
            {
                _Log.Error(string.Format("DeviceBase :: IsFeatureEnabled : Failed to check condition for {0} feature, Feature Manager is null", name), LogType.Application);
                return false;
            }

            return _FeatureManager.IsFeatureEnabled(name);
        }

        /// <summary>
        /// Uses the same guards as IsFeatureEnabled. ProcessDownload evaluates each variable's
        /// IncludeIf expression here, so with no feature manager every group that holds such a
        /// variable is skipped.
        /// </summary>
        public override bool IsFeatureSetMatch(string expressionString)
        {
            if (string.IsNullOrEmpty(expressionString))
            {
                _Log.Error("DeviceBase :: IsFeatureSetMatch : Failed to match expression, argument is null", LogType.Application);
                return false;
            }

            if (_FeatureManager == null)
            {
                _Log.Error(string.Format("DeviceBase :: IsFeatureSetMatch : Failed to match expression, expressionString {0}, Feature Manager is null", expressionString), LogType.Application);
                return false;
            }

            return _FeatureManager.IsFeatureSetMatch(expressionString);

        }

        /// <summary>
        /// The feature name is ignored: any feature change refreshes every active widget.
        /// </summary>
        private void OnFeatureValueChanged(string featureName)
        {
            RefreshWidgets();
        }

        /// <summary>
        /// Blocks the calling thread, with no timeout, until the feature manager raises
        /// FeaturesReadComplete after SubscribeAll in online mode. Removing the handler before
        /// adding it leaves this object with exactly one subscription no matter how often this
        /// runs, so one completion calls Set once. With no feature manager it returns at once
        /// without waiting.
        /// </summary>
        private void ReadFeatureManager()
        {
            if (_FeatureManager != null)
            {

                _FeatureResetEvent = _FeatureResetEvent ?? new AutoResetEvent(false);
                _FeatureManager.FeaturesReadComplete -= OnFeaturesReadComplete;
                _FeatureManager.FeaturesReadComplete += OnFeaturesReadComplete;
                _FeatureManager.SubscribeAll(OperationMode.Online);
                // An AutoResetEvent resets after releasing one waiter, so each call waits for a
                // fresh completion; a Set that arrives before WaitOne stays signalled and releases
                // the wait immediately.
                _FeatureResetEvent.WaitOne();
            }

        }

        /// <summary>
        /// Does nothing while the event is null, that is, before ReadFeatureManager first runs or
        /// after Dispose.
        /// </summary>
        private void OnFeaturesReadComplete()
        {
            if (_FeatureResetEvent != null)
            {
                _FeatureResetEvent.Set();
            }
        }

        #endregion

        #region Formatter Manager
        /// <summary>
        /// Returns an empty string, logged at debug level, when formatterType is null or empty,
        /// when value is null, or when there is no formatter manager; formatString is passed on
        /// without any check.
        /// </summary>
        public override string GetFormattedText(string formatterType, object value, string formatString)
        {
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

            return _FormatterManager.GetFormattedText(formatterType, value, formatString);
        }

        /// <summary>
        /// Iterates over a ToList copy, so widgets added or removed during the refresh do not break
        /// the enumeration; null and inactive widgets are skipped.
        /// </summary>
        public void RefreshFormattedValue()
        {
            if (_WidgetCollection == null)
            {
                _Log.Debug("DeviceModel::RefreshFormattedValue:Failed to refresh widgets, _WidgetCollection is null", LogType.Application);
                return;
            }

            _WidgetCollection.ToList().ForEach(W =>
            {
                if (W != null && W.IsActive)
                {
                    W.RefreshFormattedValue();
                }
            });
        }

        /// <summary>
        /// The formatter name is ignored; every change refreshes the formatted values of all active
        /// widgets.
        /// </summary>
        private void OnFormatterValueChanged(string formatterName)
        {
            this.RefreshFormattedValue();
        }

        /// <summary>
        /// Uses the same blocking pattern as ReadFeatureManager, but for the formatter manager and
        /// its FormattersReadComplete event.
        /// </summary>
        private void ReadFormatterManager()
        {
            if (_FormatterManager != null)
            {
                _FormatterResetEvent = _FormatterResetEvent ?? new AutoResetEvent(false);
                _FormatterManager.FormattersReadComplete -= OnFormattersReadComplete;
                _FormatterManager.FormattersReadComplete += OnFormattersReadComplete;
                _FormatterManager.SubscribeAll(OperationMode.Online);
                _FormatterResetEvent.WaitOne();
            }

        }

        private void OnFormattersReadComplete()
        {
            if (_FormatterResetEvent != null)
            {
                _FormatterResetEvent.Set();
            }
        }

        #endregion

        #region Variable Collection

        /// <summary>
        /// Returns the cached item when the name is already known; otherwise it builds one from its
        /// variable definition for the given mode and caches it. The mode matters only on creation:
        /// a later call with another mode gets the item built with the first mode. A null or empty
        /// name logs warnings and returns null.
        /// </summary>
        public IDataItem GetOrCreateDataItem(string name, OperationMode mode)
        {
            //Return the variable if its already created
            if (HasItem(name))
            {
                return GetDataItem(name);
            }

            //If not created, create the variable
            IDataItem data = CreateBindableDataItem(name, mode);
            if (data == null)
            {
                _Log.Error("DeviceModel::GetOrCreateVariable:Failed to create bindable dataItem, return null", LogType.Application);
                return null;
            }

            AddDataItem(data);
            return data;
        }

        /// <summary>
        /// Ignores an item whose name is already present, so the first item added under a name
        /// wins. Once Dispose has cleared the collection, the add does nothing.
        /// </summary>
        public void AddDataItem(IDataItem dataItem)
        {

            if (HasItem(dataItem.Name))
            {
                return;

            }

            if (_VariableCollection != null)
            {
                _VariableCollection.Add(dataItem);
            }

        }

        /// <summary>
        /// Returns null for an empty name or an unknown name; it never creates an item.
        /// </summary>
        public IDataItem GetDataItem(string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                _Log.Warning("DeviceBase :: GetVariable : Failed to get variable, Argument (variable name) is null", LogType.Application);
                return null;
            }

            if (_VariableCollection != null && _VariableCollection.Contains(name))
            {
                return _VariableCollection[name];
            }
            return null;
        }

        public bool HasItem(string name)
        {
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
        /// Builds a data item by reflection. The FDA configuration maps the variable definition's
        /// TypeOf to a CLR type, and that type is constructed with the arguments definition, this
        /// device, resource provider, logger and mode, so it needs a public constructor with that
        /// signature. Every failure is logged and yields null. The result is not cached here;
        /// GetOrCreateDataItem does that.
        /// </summary>
        public IDataItem CreateBindableDataItem(string dataItemName, OperationMode mode)
        {
            IDataItem dataItem = null;
            object item = null;

            if (string.IsNullOrEmpty(dataItemName))
            {
                _Log.Error("DeviceModel::CreateBindableDataItem: Failed to Create DataItem. dataItemName is empty or Null", LogType.Application);
                return dataItem;
            }

            VariableDefinition dataItemDef = GetVariableDefinition(dataItemName);
            if (dataItemDef == null)
            {
                _Log.Error(string.Format("DeviceModel::CreateBindableDataItem: Failed to Create DataItem. Could not found data item definition for {0}", dataItemName), LogType.Application);
                return dataItem;
            }

            // CreatBindableDataItem: To create the configurationItem model with its widget controller if any. the createItem function returns an instance of the IDataItem instance however, the instance might possess more variables based on the DataType. 
            if (FDADeviceConfiguration == null)
            {
                _Log.Error("DeviceModel::CreateBindableDataItem:Failed to Create DataItem. FDADeviceConfiguration is Null", LogType.Application);
                return dataItem;
            }

            Type bindableItemType = FDADeviceConfiguration.GetConfigElementType(dataItemDef.TypeOf);

            if (bindableItemType == null)
            {
                _Log.Error("DeviceModel::CreateBindableDataItem:Failed to Create DataItem. bindableItemType is Null", LogType.Application);
                return dataItem;
            }

            if (_ResourceProvider == null)
            {
                _Log.Error("DeviceModel::CreateBindableDataItem:Failed to Create DataItem. ResourceProvider is Null", LogType.Application);
                return dataItem;
            }
            try
            {
                // A missing matching constructor, or an exception thrown inside that constructor,
                // surfaces here and is logged below.
                item = Activator.CreateInstance(bindableItemType, new object[] { dataItemDef, this, _ResourceProvider, _Log, mode });
            }
            catch (Exception e)
            {
                _Log.Exception(string.Format("DeviceModel::CreateBindableDataItem: Failed to create data item instance for the type {0} and definition {1}", bindableItemType, dataItemDef.Name), e, LogType.Application);
                return dataItem;
            }
            if (item == null)
            {
                _Log.Error(string.Format("DeviceModel::CreateBindableDataItem: Failed to Create Data Iteminstance for the type {0} and definition {1}", bindableItemType, dataItemDef.Name), LogType.Application);
                return dataItem;
            }

            // The as cast gives null, with no exception, when the created type does not implement
            // IDataItem.
            dataItem = item as IDataItem;

            return dataItem;
        }

        #endregion

        #region Validator Manager

        /// <summary>
        /// Creates the validator manager only once, with this device as its owner, but runs its
        /// Initialize on every call.
        /// </summary>
        protected bool InitializeValidators()
        {
            if (_ValidatorManager == null)
            {
                _ValidatorManager = new ValidatorManager(this, _Log);
            }
            return _ValidatorManager.Initialize();

        }

        /// <summary>
        /// Returns null before Initialize has created the manager and after Dispose.
        /// </summary>
        public IValidator GetValidator(string name)
        {
            if (_ValidatorManager == null)
            {
                return null;
            }

            return _ValidatorManager.GetValidator(name);

        }
        #endregion

        #region Widget Collection

        /// <summary>
        /// Widgets are keyed by Name. A widget whose name is already present is ignored, and so is
        /// a null widget.
        /// </summary>
        public void AddWidget(IWidgetController widget)
        {
            if (widget != null)
            {
                if (!_WidgetCollection.Contains(widget.Name))
                {
                    _WidgetCollection.Add(widget);
                }
            }
        }

        /// <summary>
        /// Removes by name, so a different widget object registered under the same name is removed
        /// as well.
        /// </summary>
        public void RemoveWidget(IWidgetController widget)
        {
            if (widget != null && widget.Name != null)
            {
                if (_WidgetCollection != null && _WidgetCollection.Contains(widget.Name))
                {
                    _WidgetCollection.Remove(widget.Name);
                }
            }
        }

        /// <summary>
        /// Returns null when no widget has that name.
        /// </summary>
        public IWidgetController GetWidget(string name)
        {
            IWidgetController widget = null;
            if (_WidgetCollection.Contains(name))
            {
                widget = _WidgetCollection[name];
            }
            return widget;
        }

        /// <summary>
        /// Calls Dispose on the collection and then empties it; the field keeps pointing at the
        /// same collection object.
        /// </summary>
        public void RemoveAllWidgets()
        {
            _WidgetCollection.Dispose();
            _WidgetCollection.Clear();
        }

        /// <summary>
        /// Uses a ToList snapshot like RefreshFormattedValue and calls RefreshControls on each
        /// non-null active widget; feature changes reach the widgets through this method.
        /// </summary>
        public void RefreshWidgets()
        {
            if (_WidgetCollection == null)
            {
                _Log.Debug("DeviceModel::RefreshWidgets:Failed to refresh widgets, _WidgetCollection is null", LogType.Application);
                return;
            }

            _WidgetCollection.ToList().ForEach(W =>
            {
                if (W != null && W.IsActive)
                {
                    W.RefreshControls();
                }
            });
        }

        #endregion

        #region Display User Message Box

        /// <summary>
        /// To Display message to User will be in a message box,
        /// instace pointer of the FrameUI has to be set to the DeviceModel Instance to display client Ui based on the configuration
        /// </summary>
        /// <param name="messageBoxText">Messsage Content to be displayed</param>
        /// <returns></returns>
        public MessageBoxResult ShowMessageBox(string messageBoxText)
        {
            // Every ShowMessageBox overload returns buttonCancel when no frame UI is set or the
            // text is null or empty, so the caller sees the same result as a cancelled dialog.
            if (_FrameUi == null)
            {
                _Log.Error("DeviceModel::ShowMessageBox:Failed to show message box to user, IFrameUi instance is null", LogType.Application);
                return MessageBoxResult.buttonCancel;
            }

            if (string.IsNullOrEmpty(messageBoxText))
            {
                _Log.Error("DeviceModel::ShowMessageBox:Failed to show message box to user, Invalid input arguments.", LogType.Application);
                return MessageBoxResult.buttonCancel;
            }
            return _FrameUi.ShowMessageBox(messageBoxText);

        }

        /// <summary>
        /// The caption is not checked and is passed to the frame UI as given, null included.
        /// </summary>
        public MessageBoxResult ShowMessageBox(string messageBoxText, string caption)
        {
            if (_FrameUi == null)
            {
                _Log.Error("DeviceModel::ShowMessageBox:Failed to show message box to user, IFrameUi instance is null", LogType.Application);
                return MessageBoxResult.buttonCancel;
            }

            if (string.IsNullOrEmpty(messageBoxText))
            {
                _Log.Error("DeviceModel::ShowMessageBox:Failed to show message box to user, Invalid input arguments.", LogType.Application);
                return MessageBoxResult.buttonCancel;
            }
            return _FrameUi.ShowMessageBox(messageBoxText, caption);
        }

        public MessageBoxResult ShowMessageBox(string messageBoxText, string caption, MessageButtons button)
        {
            if (_FrameUi == null)
            {
                _Log.Error("DeviceModel::ShowMessageBox:Failed to show message box to user, IFrameUi instance is null", LogType.Application);
                return MessageBoxResult.buttonCancel;
            }

            if (string.IsNullOrEmpty(messageBoxText))
            {
                _Log.Error("DeviceModel::ShowMessageBox:Failed to show message box to user, Invalid input arguments.", LogType.Application);
                return MessageBoxResult.buttonCancel;
            }
            return _FrameUi.ShowMessageBox(messageBoxText, caption, button);
        }

        /// <summary>
        /// Adds the message type to the previous overload; the guards are the same.
        /// </summary>
        public MessageBoxResult ShowMessageBox(string messageBoxText, string caption, MessageButtons button, MessageType messageType)
        {

            if (_FrameUi == null)
            {
                _Log.Error("DeviceModel::ShowMessageBox:Failed to show message box to user, IFrameUi instance is null", LogType.Application);
                return MessageBoxResult.buttonCancel;
            }

            if (string.IsNullOrEmpty(messageBoxText))
            {
                _Log.Error("DeviceModel::ShowMessageBox:Failed to show message box to user, Invalid input arguments.", LogType.Application);
                return MessageBoxResult.buttonCancel;
            }


            return _FrameUi.ShowMessageBox(messageBoxText, caption, button, messageType);
        }

        /// <summary>
        /// This function provides flexibility to the user to display message box of customized contents.
        /// </summary>
        /// <param name="msgContent">Message to display</param>
        /// <param name="title">Title of the Message box</param>
        /// <param name="msgBoxBtn">MessageButtons</param>
        /// <param name="msgType">MessageType</param>
        /// <param name="defaultResult">DefaultResult to select</param>
        /// <returns>MessageBoxResult</returns>
        public MessageBoxResult ShowMessageBox(string msgContent, string title, MessageButtons msgBoxBtn, MessageType msgType, MessageBoxResult defaultResult)
        {

            // defaultResult is only forwarded to the frame UI; when the dialog cannot be shown the
            // result is still buttonCancel, not defaultResult.
            if (_FrameUi == null)
            {
                _Log.Error("DeviceModel::ShowMessageBox:Failed to show message box to user, IFrameUi instance is null", LogType.Application);
                return MessageBoxResult.buttonCancel;
            }

            if (string.IsNullOrEmpty(msgContent))
            {
                _Log.Error("DeviceModel::ShowMessageBox:Failed to show message box to user, Invalid input arguments.", LogType.Application);
                return MessageBoxResult.buttonCancel;
            }

            return _FrameUi.ShowMessageBox(msgContent, title, msgBoxBtn, msgType, defaultResult);
        }
        #endregion

        #region Record AuditTrail Event
        /// <summary>
        /// Drops the notification, with an error log, when there is no frame UI or no list;
        /// description is forwarded even when it is null.
        /// </summary>
        public void NotifyAuditTrailEvents(DpiList<AuditTrailNotification> auditTrailNotification, string description, bool isOnlineNotification)
        {
            if (_FrameUi == null)
            {
                _Log.Error("DeviceModel::NotifyAuditTrailEvents:Failed to record the auditTrail Notifications, IFrameUi instance is null", LogType.Application);
                return;
            }
            if (auditTrailNotification == null)
            {
                _Log.Error("DeviceModel::NotifyAuditTrailEvents:Failed to record the auditTrail Notifications, Invalid input arguments", LogType.Application);
                return;
            }
            _FrameUi.NotifyAuditTrailEvents(auditTrailNotification, description, isOnlineNotification);
        }

        #endregion
        #region popup

        /// <summary>
        /// popupName is passed to the frame UI without any check.
        /// </summary>
        public void LaunchPopup(string popupName)
        {
            if (_FrameUi == null)
            {
                _Log.Error("DeviceModel::LaunchPopup:Failed to launch a popup window, IFrameUi instance is null", LogType.Application);
                return;
            }
            _FrameUi.LaunchPopup(popupName);
        }

        #endregion
        #region Launch method

        /// <summary>
        /// methodName is passed to the frame UI without any check.
        /// </summary>
        public void LaunchMethod(string methodName)
        {
            if (_FrameUi == null)
            {
                _Log.Error("DeviceModel::LaunchMethod:Failed to launch a method window, IFrameUi instance is null", LogType.Application);
                return;
            }
            _FrameUi.LaunchMethod(methodName);
        }
        #endregion

        #region Show Progress

        /// <summary>
        /// Returns Guid.Empty when there is no frame UI, which tells the caller that no progress
        /// display exists; otherwise it returns the id chosen by the frame UI.
        /// </summary>
        public Guid ShowProgress(string message, CancelEventHandler cancelCallback)
        {
            if (_FrameUi == null)
            {
                _Log.Error("DeviceModel::ShowProgress:Failed to Show Progress, IFrameUi instance is null", LogType.Application);
                return Guid.Empty;
            }
            return _FrameUi.ShowProgress(message, cancelCallback);
        }

        /// <summary>
        /// Without a frame UI the update is logged and dropped.
        /// </summary>
        public void UpdateProgress(ProgressInfo progressInfo)
        {
            if (_FrameUi == null)
            {
                _Log.Error("DeviceModel::UpdateProgress:Failed to update the Progress data, IFrameUi instance is null", LogType.Application);
                return;
            }
            _FrameUi.UpdateProgress(progressInfo);
        }

        /// <summary>
        /// Without a frame UI the end notice is logged and dropped.
        /// </summary>
        public void EndShowProgress(ProgressInfo progressInfo)
        {
            if (_FrameUi == null)
            {
                _Log.Error("DeviceModel::UpdateProgress:Failed to end the Progress data, IFrameUi instance is null", LogType.Application);
                return;
            }

            _FrameUi.EndShowProgress(progressInfo);
        }

        #endregion

        #region DataSource

        #region Initialize


        /// <summary>
        /// Replaces the online data source. It finds the registry entry named online in any letter
        /// case and loads its type. It then disposes any current online source and creates the new
        /// one with the channel, container and logger. Finally it initializes that source with the
        /// package's protocol configuration. Checks that fail before the old source is disposed
        /// leave the old source in place; a failed creation leaves no online source at all.
        /// </summary>
        public bool EnableCommunication(IOnlineCommunicationChannel communicationChannel)
        {
            bool ret;

            if (communicationChannel == null)
            {
                _Log.Error("DeviceModel::EnableCommunication:Failed to initialize the online dataSource, input arguments are invalid or null", LogType.Application);
                ret = false;
                return ret;
            }


            DataSources dataSources = _DeviceDefinition.DataSources;
            if (dataSources == null || dataSources.DataSource == null)
            {
                _Log.Error("DeviceModel::EnableCommunication:Failed to initialize the online dataSource, unable to retrive dataSources from device Registry", LogType.Application);
                ret = false;
                return ret;
            }

            // ToLower makes the match ignore case, so entries named Online or ONLINE are found
            // too.
            DataSourceType dataSource = dataSources.DataSource.Find(D => D.Name.ToLower().Equals("online"));
            if (dataSource == null)
            {
                _Log.Error("DeviceModel::EnableCommunication:Failed to initialize the online dataSource, could not find the online dataSource definitions", LogType.Application);
                ret = false;
                return ret;
            }

            Type sourceType = _TypeLoader.LoadType(dataSource.Type);
            if (sourceType == null)
            {
                _Log.Error(string.Format("DeviceModel::EnableCommunication:Failed to initialize online datasource - {0}, failed to load DatasSource Type {1}", dataSource.Name, dataSource.Type), LogType.Application);
                ret = false;
                return ret;
            }

            // The previous source is released before its replacement is created.
            DisableCommunication();
            try
            {
                _OnlineDataSource = Activator.CreateInstance(sourceType, communicationChannel, _DPIContainer, _Log) as IDataSource;
            }
            catch (Exception e)
            {
                _Log.Exception(string.Format("DeviceModel::EnableCommunication:Failed to create DataSource Type instance for the type {0}", sourceType), e, LogType.Application);
                ret = false;
                return ret;
            }

            if (_DeviceDefinition == null || _DeviceDefinition.PacakgeInfo == null || _DeviceDefinition.PacakgeInfo.ProtocolConfiguration == null)
            {
                _Log.Error("DeviceModel::EnableCommunication:Failed to initialize DataSource, could not find the protocol configuration in deviceType", LogType.Application);
                ret = false;
                return ret;
            }

            _OnlineDataSource.Initialize(_DeviceDefinition.PacakgeInfo.ProtocolConfiguration);

            ret = true;

            return ret;

        }
        /// <summary>
        /// Does nothing when there is no online source and returns true in every case.
        /// </summary>
        public bool DisableCommunication()
        {
            if (_OnlineDataSource != null)
            {
                _OnlineDataSource.Dispose();
                _OnlineDataSource = null;
            }

            return true;
        }

        #region base override
        /// <summary>
        /// Any mode other than OperationMode.Online is routed to the offline source. When that
        /// source is missing, it returns null without calling readCallback. On completion, the list
        /// from EndRead is handed to readCallback even when it is null, and then the optional
        /// AsyncCallback receives the data source's own IAsyncResult.
        /// </summary>
        public override IAsyncResult Read(OperationContext context, DpiList<ReadSpecifier> itemsToRead, DeviceReadCallback readCallback, AsyncCallback callback, Object asyncState)
        {
            IDataSource dataSource = (context.OperationMode == OperationMode.Online) ? _OnlineDataSource : _OfflineDataSource;
            if (dataSource == null)
            {
                _Log.Error("DeviceModel::Read:Failed to read the request parameter items, dataSource is null", LogType.Application);
                return null;
            }

            IAsyncResult result = dataSource.BeginRead(context, itemsToRead, response =>
            {

                // EndRead runs inside the completion callback, on whatever thread the data source
                // uses to complete the read.
                DpiList<ReadResult> readResult = dataSource.EndRead(response);
                if (readResult == null)
                {
                    _Log.Error("DeviceModel::Read:Read Failed. Return response is null or invalid", LogType.Application);
                }

                readCallback(readResult);

                if (callback != null)
                {
                    callback(response);
                }

            }, null);

            return result;

        }
        #endregion

        #region base override
        /// <summary>
        /// Mirrors Read for writes, with the same routing and the same null return; writeCallback
        /// runs before the optional callback even when EndWrite returned null.
        /// </summary>
        public override IAsyncResult Write(OperationContext context, DpiList<WriteSpecifier> itemsToWrite, DeviceWriteCallback writeCallback, AsyncCallback callback, Object asyncState)
        {
            IDataSource dataSource = (context.OperationMode == OperationMode.Online) ? _OnlineDataSource : _OfflineDataSource;
            if (dataSource == null)
            {
                _Log.Error("DeviceModel::Write:Failed to Write the request parameter items, dataSource is null", LogType.Application);
                return null;
            }

            IAsyncResult result = dataSource.BeginWrite(context, itemsToWrite, response =>
            {
                DpiList<WriteResult> writeResult = dataSource.EndWrite(response);

                if (writeResult == null)
                {
                    _Log.Error("DeviceModel::Write:Write Failed. Return response is null or invalid", LogType.Application);

                }

                writeCallback(writeResult);

                if (callback != null)
                {
                    callback(response);
                }

            }, null);

            return result;
        }
        #endregion

        #region base override
        /// <summary>
        /// A null asyncResult is ignored; otherwise the request is cancelled on the source chosen
        /// by operationMode, using the same routing as Read and Write.
        /// </summary>
        public override void CancelRequest(IAsyncResult asyncResult, OperationMode operationMode)
        {
            if (asyncResult == null)
            {
                return;
            }

            IDataSource dataSource = (operationMode == OperationMode.Online) ? _OnlineDataSource : _OfflineDataSource;
            dataSource.Cancel(asyncResult);

        }
        #endregion
        #endregion

        #region Bulk Data Transfter

        /// <summary>
        /// Returns the operation at once and does the work on a thread-pool thread. The online
        /// source supplies the upload groups in its chronological order, and each dictionary value
        /// becomes one group of variable names. With no online source or no groups, abortCallback
        /// runs and the operation completes with false. EndUpload reads the final result, and
        /// CancelUploadDownload stops the work between groups.
        /// </summary>
        public IAsyncResult BeginUpload(Guid invokeId, ProgressCallback progressCallback, AbortCallback abortCallback, ErrorCallback errorCallback, AsyncCallback callback, object asyncState)
        {
            DpiAsyncOperation<bool> asyncOperation = new DpiAsyncOperation<bool>(invokeId, callback, asyncState);

            ThreadPool.QueueUserWorkItem((state) =>
            {
                // The null-conditional call yields null when communication is disabled, which
                // leads to the abort path below.
                Dictionary<string, List<string>> uploadItems = _OnlineDataSource?.GetUploadItemsInChronologicalOrder();

                if (uploadItems == null || uploadItems.Count == 0)
                {
                    // abortCallback runs before the operation is completed, so the caller receives
                    // the reason before the completion callback.
                    abortCallback(new AbortMessage("No items to upload, data exchange impossible!!!"));
                    _Log.Error("DeviceModel::BeginUpload:Unable to start the upload operation, failed to get the upload items", LogType.Application);
                    asyncOperation?.Complete(false);
                    return;
                }

                // Each dictionary value is one group of variable names; the keys are not used any
                // further.
                List<List<string>> uploadlist = (uploadItems != null) ? uploadItems.Values.ToList() : null;

                ProcessUpload(uploadlist, progressCallback, abortCallback, errorCallback, asyncOperation);

            });

            return asyncOperation;
        }

        /// <summary>
        /// Uploads a set chosen by the caller. The online source groups the given specifiers by
        /// command for Operations.Get, and those groups then go through ProcessUpload like a full
        /// upload. An empty input list, a missing online source or an empty grouping each abort and
        /// complete with false.
        /// </summary>
        public IAsyncResult BeginUpload(Guid invokeId, DpiList<ReadSpecifier> uploadItems, ProgressCallback progressCallback, AbortCallback abortCallback, ErrorCallback errorCallback, AsyncCallback callback, object asyncState)
        {
            DpiAsyncOperation<bool> asyncOperation = new DpiAsyncOperation<bool>(invokeId, callback, asyncState);

            ThreadPool.QueueUserWorkItem((state) =>
            {
                if (uploadItems == null || uploadItems.Count == 0)
                {
                    abortCallback(new AbortMessage("No items to upload, data exchange impossible!!!"));
                    _Log.Error("DeviceModel::BeginCustomUpload:Unable to start the upload operation, failed to get the upload items", LogType.Application);
                    asyncOperation?.Complete(false);
                    return;
                }


                Dictionary<string, List<string>> uploadItemDictionary = _OnlineDataSource?.GroupVariablesByCommand(uploadItems, Operations.Get);

                if (uploadItemDictionary == null || uploadItemDictionary.Count == 0)
                {
                    abortCallback(new AbortMessage("No items to upload, data exchange impossible!!!"));
                    _Log.Error("DeviceModel::BeginCustomUpload:Unable to start the upload operation, failed to get the upload items", LogType.Application);
                    asyncOperation?.Complete(false);
                    return;
                }

                List<List<string>> uploadlist = (uploadItemDictionary != null) ? uploadItemDictionary.Values.ToList() : null;

                ProcessUpload(uploadlist, progressCallback, abortCallback, errorCallback, asyncOperation);

            });

            return asyncOperation;
        }

        /// <summary>
        /// Returns false when asyncResult is not a DpiAsyncOperation&lt;bool&gt; of the kind
        /// produced by BeginUpload and BeginDownload; otherwise it returns that operation's Result.
        /// </summary>
        public bool EndUpload(IAsyncResult asyncResult)
        {
            DpiAsyncOperation<bool> asyncOperation = asyncResult as DpiAsyncOperation<bool>;

            if (asyncOperation == null)
            {
                return false;
            }

            return asyncOperation.Result;

        }


        /// <summary>
        /// Works like the full BeginUpload, but takes the download groups from the online source
        /// and hands them to ProcessDownload, which reads offline and writes online.
        /// </summary>
        public IAsyncResult BeginDownload(Guid invokeId, ProgressCallback progressCallback, AbortCallback abortCallback, ErrorCallback errorCallback, AsyncCallback callback, object asyncState)
        {
            DpiAsyncOperation<bool> asyncOperation = new DpiAsyncOperation<bool>(invokeId, callback, asyncState);

            ThreadPool.QueueUserWorkItem((state) =>
            {
                Dictionary<string, List<string>> downloadItems = _OnlineDataSource?.GetDownloadItemsInChronologicalOrder();

                if (downloadItems == null || downloadItems.Count == 0)
                {
                    abortCallback(new AbortMessage("No items to download, data exchange impossible!!!"));
                    _Log.Error("DeviceModel::BeginDownload:Unable to start the download operation, failed to get the download items", LogType.Application);
                    asyncOperation?.Complete(false);
                    return;
                }

                List<List<string>> downloadlist = (downloadItems != null) ? downloadItems.Values.ToList() : null;

                ProcessDownload(downloadlist, progressCallback, abortCallback, errorCallback, asyncOperation);

            });

            return asyncOperation;


        }


        /// <summary>
        /// Groups the given specifiers with Operations.DownLoading instead of Operations.Get; the
        /// other steps match the custom BeginUpload.
        /// </summary>
        public IAsyncResult BeginDownload(Guid invokeId, DpiList<ReadSpecifier> downloadItems, ProgressCallback progressCallback, AbortCallback abortCallback, ErrorCallback errorCallback, AsyncCallback callback, object asyncState)
        {
            DpiAsyncOperation<bool> asyncOperation = new DpiAsyncOperation<bool>(invokeId, callback, asyncState);

            ThreadPool.QueueUserWorkItem((state) =>
            {
                if (downloadItems == null || downloadItems.Count == 0)
                {
                    abortCallback(new AbortMessage("No items to download, data exchange impossible!!!"));
                    _Log.Error("DeviceModel::BeginCustomDownload:Unable to start the download operation, failed to get the download items", LogType.Application);
                    asyncOperation?.Complete(false);
                    return;
                }


                Dictionary<string, List<string>> downloadItemDictionary = _OnlineDataSource?.GroupVariablesByCommand(downloadItems, Operations.DownLoading);

                if (downloadItemDictionary == null || downloadItemDictionary.Count == 0)
                {
                    abortCallback(new AbortMessage("No items to download, data exchange impossible!!!"));
                    _Log.Error("DeviceModel::BeginCustomDownload:Unable to start the download operation, failed to get the download items", LogType.Application);
                    asyncOperation?.Complete(false);
                    return;
                }

                List<List<string>> downloadlist = (downloadItemDictionary != null) ? downloadItemDictionary.Values.ToList() : null;

                ProcessDownload(downloadlist, progressCallback, abortCallback, errorCallback, asyncOperation);

            });

            return asyncOperation;


        }
        /// <summary>
        /// Same contract as EndUpload: false for a result of any other type, otherwise the
        /// operation's Result.
        /// </summary>
        public bool EndDownload(IAsyncResult asyncResult)
        {
            DpiAsyncOperation<bool> asyncOperation = asyncResult as DpiAsyncOperation<bool>;

            if (asyncOperation == null)
            {
                return false;
            }

            return asyncOperation.Result;
        }

        /// <summary>
        /// Accepts any DpiAsyncOperation and ignores other results. ProcessUpload and
        /// ProcessDownload check for cancellation only at the start of each group, so a group
        /// already in progress finishes its read and write first.
        /// </summary>
        public void CancelUploadDownload(IAsyncResult asyncResult)
        {
            var  clientAsyncOperation = asyncResult as DpiAsyncOperation;
            if (clientAsyncOperation == null)
            {
                return;
            }
            clientAsyncOperation.Cancel();
        }

        /// <summary>
        /// Runs on the worker thread started by BeginUpload and handles one group at a time. It
        /// clears the online cache when the source supports it and waits for the feature and
        /// formatter managers to finish reading. Then, for each group, it reports progress, reads
        /// the group online and writes the values read to the offline source. A read failure
        /// reports the bad items through errorCallback, sets the result to false and skips that
        /// group's offline write, but later groups are still processed.
        /// </summary>
        private bool ProcessUpload(List<List<string>> uploadItems, ProgressCallback progressCallback, AbortCallback abortCallback, ErrorCallback errorCallback, DpiAsyncOperation<bool> asyncOperation)
        {
            bool uploadResult = true;
            int uploadItemCount = uploadItems.Count;

            if (uploadItems == null || uploadItems.Count <= 0)
            {
                abortCallback(new AbortMessage("No items to upload, data exchange impossible!!!"));
                _Log.Error("DeviceModel::ProcessUpload:Unable to start the upload operation, failed to get the upload items", LogType.Application);
                asyncOperation?.Complete(false);
                return true;

            }
            //clear the cache before uploading
            if (_OnlineDataSource != null && _OnlineDataSource is ICacheManager)
            {
                (_OnlineDataSource as ICacheManager).ClearCache();
            }
            //read Feature manager
            ReadFeatureManager();

            // Both manager reads block until their completion events fire, so no group is read
            // before features and formatters have been read online.
            ReadFormatterManager();

            // The counter is 1-based, so it equals the position of the current group. For three
            // groups the progress values are 33, 66 and 100, because 1/3*100 = 33.3 and 2/3*100 =
            // 66.7 are truncated by the Int16 cast, and the read callback of the third group sees
            // itemsUploaded equal to the count.
            int itemsUploaded = 1;
            Int16 progressPercentage = 1;
            try
            {
                foreach (var uploadItemGroup in uploadItems)
                {
                    // Cancellation is checked only here; when requested it throws
                    // DpiAsyncOperationCancelledException, which is caught below.
                    asyncOperation?.ThrowIfCancellationRequested();

                    StringBuilder progressMessage = new StringBuilder();
                    progressMessage.Append("Uploading..");
                    DpiList<ReadSpecifier> itemsToRead = new DpiList<ReadSpecifier>();

                    foreach (var uploadItemName in uploadItemGroup)
                    {
                        // Empty names and names without a variable definition are skipped with a
                        // log entry; the rest of the group is still read.
                        if (string.IsNullOrEmpty(uploadItemName))
                        {
                            _Log.Error("DeviceModel::ProcessUpload:UploadItemName doesn't contain item to Upload, uploadItemName Pointer is NULL", LogType.Application);
                            continue;
                        }

                        VariableDefinition uploadItemDef = _FDADeviceConfiguration.GetVariableDefinition(uploadItemName);

                        if (uploadItemDef == null)
                        {
                            _Log.Error("DeviceModel::ProcessUpload:Failed to get VariableDefinition, uploadItemDef Pointer is NULL", LogType.Application);
                            continue;
                        }

                        // The progress text is Uploading.. followed by one localized label per
                        // line for the items in this group.
                        progressMessage.AppendLine(_ResourceProvider.GetString(uploadItemDef.Label));

                        itemsToRead.Add(new ReadSpecifier(uploadItemDef.Name));

                    }

                    //Update Progess Info with message

                    float fraction = ((float)(itemsUploaded) / uploadItemCount);
                    progressPercentage = (Int16)(fraction * 100);

                    ProgressInfo progressInfo = new ProgressInfo((int)progressPercentage);
                    progressInfo.Message = progressMessage.ToString();
                    // Progress is reported before the read starts, so 100 is reported when the
                    // last group begins, not when it ends.
                    progressCallback(progressInfo);

                    // The callback captures uploadResult and itemsUploaded, so the flag it clears
                    // is the same variable the loop and the final completion use.
                    IAsyncResult result = _OnlineDataSource?.BeginRead(new OperationContext() { OperationMode = OperationMode.Online }, itemsToRead, response =>
                    {


                        DpiList<ReadResult> readResult = _OnlineDataSource?.EndRead(response);
                        if (readResult == null)
                        {
                            _Log.Error("DeviceModel::ProcessUpload:Read Failed. Return response is null or invalid", LogType.Application);
                            uploadResult = false;
                            return;
                        }
                        // A single item with a bad status fails the whole group: none of its
                        // values are copied to the offline source.
                        var failure = readResult?.Find(R => R.IsStatusBad());
                        if (failure != null)
                        {
                            StringBuilder failureMsg = new StringBuilder("Read failed for the below Item(s)." + Environment.NewLine);

                            // Items whose definition cannot be found are left out of the message
                            // but still count as failures.
                            foreach (var item in readResult.FindAll(R => R.IsStatusBad()))
                            {
                                VariableDefinition vblDef = _FDADeviceConfiguration.GetVariableDefinition(item.Name);
                                if (vblDef == null)
                                {
                                    continue;
                                }
                                failureMsg.AppendLine(_ResourceProvider.GetString(vblDef.Label));
                            }

                            errorCallback(failureMsg.ToString());
                            uploadResult = false;
                            return;
                        }
                        //Write all the read data online to offline for the purpose of saving recent value
                        DpiList<WriteSpecifier> itemsToWrite = new DpiList<WriteSpecifier>();


                        // Null entries are skipped; names and values are copied exactly as read.
                        foreach (var item in readResult)
                        {
                            if (item == null)
                            {
                                continue;
                            }

                            WriteSpecifier wItem = new WriteSpecifier(item.Name, item.Value);
                            itemsToWrite.Add(wItem);
                        }
                        // Offline write failures are only logged; they do not change uploadResult
                        // or call errorCallback, and a null write result is ignored without a log.
                        IAsyncResult writeAsyncResult = _OfflineDataSource.BeginWrite(new OperationContext() { OperationMode = OperationMode.Offline }, itemsToWrite, writeResponse =>
                        {
                            DpiList<WriteResult> writeResult = _OfflineDataSource.EndWrite(writeResponse);
                            if (writeResult == null)
                            {
                                return;
                            }
                            StringBuilder writeFailureMsg = new StringBuilder("Write Offline failed for the below Item(s)." + Environment.NewLine);
                            foreach (var item in writeResult)
                            {
                                if (item.IsStatusBad())
                                {
                                    VariableDefinition varDef = _FDADeviceConfiguration.GetVariableDefinition(item.Name);

                                    if (varDef == null)
                                    {
                                        continue;
                                    }

                                    writeFailureMsg.AppendLine(_ResourceProvider.GetString(varDef.Label));
                                }
                            }
                            if (writeResult.Find(W => W.IsStatusBad()) != null)
                            {
                                _Log.Error(string.Format("DeviceModel::ProcessUpload: {0}", writeFailureMsg.ToString()), LogType.Application);
                            }
                        }, null);
                        // Waits inside the read callback, so this group's offline write has
                        // signalled completion before the callback goes on.
                        writeAsyncResult.AsyncWaitHandle.WaitOne();


                        // Only the callback of the last group may complete the operation here;
                        // earlier groups return at this point.
                        if (itemsUploaded < uploadItemCount)
                        {
                            return;
                        }

                        if (!asyncOperation.IsCompleted)
                        {
                            asyncOperation.Complete(uploadResult);
                        }


                    }, null);

                    // Blocks until this group's read signals its wait handle, so groups never
                    // overlap and the counter advances only afterwards.
                    result.AsyncWaitHandle.WaitOne();
                    itemsUploaded++;
                }
                // Covers runs in which the last group's callback returned early on a failed read,
                // completing with the accumulated flag; the IsCompleted check prevents a second
                // completion.
                if (!asyncOperation.IsCompleted)
                {
                    asyncOperation.Complete(uploadResult);
                }

            }
            catch (DpiAsyncOperationCancelledException e)
            {
                // Cancellation is logged and passed to the operation; uploadResult keeps whatever
                // value the finished groups left.
                _Log.Exception(string.Format("DeviceModel::ProcessUpload:Exception occured during upload operation. Exception Message => {0}", e.Message), e, LogType.Application);
                asyncOperation.HandleException(e);

            }
            // BeginUpload ignores this return value; callers get the outcome through the async
            // operation.
            return uploadResult;
        }

        /// <summary>
        /// Works in the reverse direction from ProcessUpload: each group is read from the offline
        /// source and written to the online one at high priority, and no cache is cleared. A group
        /// is skipped without any read or write when one of its variables has an IncludeIf
        /// expression that does not match the feature set. Offline read failures and online write
        /// failures both report through errorCallback and set the result to false, and processing
        /// continues with the next group.
        /// </summary>
        private bool ProcessDownload(List<List<string>> downloadItems, ProgressCallback progressCallback, AbortCallback abortCallback, ErrorCallback errorCallback, DpiAsyncOperation<bool> asyncOperation)
        {


            bool downloadResult = true;
            int downloadItemCount = downloadItems.Count;
            if (downloadItems == null || downloadItems.Count <= 0)
            {
                abortCallback(new AbortMessage("No items to Download, data exchange impossible!!!"));
                _Log.Error("DeviceModel::ProcessDownload:Unable to start the download operation, failed to get the download items", LogType.Application);
                asyncOperation?.Complete(false);
                return true;
            }

            // The IncludeIf checks below run against the feature set read here, so this wait must
            // finish first.
            ReadFeatureManager();

            ReadFormatterManager();



            // The counter is 1-based like the upload counter, so the progress arithmetic is the
            // same.
            int itemsDownloaded = 1;
            Int16 progressPercentage = 1;
            try
            {
                foreach (var downloadItemGroup in downloadItems)
                {
                    asyncOperation?.ThrowIfCancellationRequested();

                    StringBuilder progressMessage = new StringBuilder();
                    progressMessage.Append("Downloading ");
                    DpiList<ReadSpecifier> itemsToRead = new DpiList<ReadSpecifier>();
                    // Reset to true for each group; it becomes false only when an item's IncludeIf
                    // expression does not match.
                    bool includeIf = true;


                    foreach (var downloadItemName in downloadItemGroup)
                    {
                        if (string.IsNullOrEmpty(downloadItemName))
                        {
                            _Log.Error("DeviceModel::ProcessDownload: uploadItemName doesn't contain item to Upload, uploadItemName Pointer is NULL", LogType.Application);
                            continue;
                        }

                        VariableDefinition downloadItemDef = _FDADeviceConfiguration?.GetVariableDefinition(downloadItemName);

                        if (downloadItemDef == null)
                        {
                            _Log.Error("DeviceModel::ProcessDownload: Failed to get VariableDefinition, downloadItemDef Pointer is NULL", LogType.Application);
                            continue;
                        }

                        // The first item whose IncludeIf fails ends the scan. Example: in a group
                        // of items A, B and C where only B's expression fails, the progress text
                        // holds A's label, and none of A, B or C is transferred.
                        if (!String.IsNullOrEmpty(downloadItemDef.IncludeIf))
                        {
                            includeIf = IsFeatureSetMatch(downloadItemDef.IncludeIf);
                            if (!includeIf)
                            {
                                break;
                            }
                        }

                        // Labels are appended with no separator, unlike the line-per-label upload
                        // message.
                        progressMessage.Append(ResourceProvider?.GetString(downloadItemDef.Label));

                        itemsToRead.Add(new ReadSpecifier(downloadItemDef.Name));

                    }

                    //Update Progess Info with message

                    float fraction = ((float)(itemsDownloaded) / downloadItemCount);
                    progressPercentage = (Int16)(fraction * 100);

                    ProgressInfo progressInfo = new ProgressInfo((int)progressPercentage);
                    progressInfo.Message = progressMessage.ToString();
                    progressCallback(progressInfo);

                    // A skipped group still counts toward progress. When it is the last group, it
                    // completes the operation here, because no read callback will run for it.
                    if (!includeIf)
                    {
                        if (itemsDownloaded >= downloadItemCount)
                        {
                            if (!asyncOperation.IsCompleted)
                            {
                                asyncOperation.Complete(downloadResult);
                            }
                        }
                        itemsDownloaded++;
                        continue;
                    }

                    // The offline read result drives the write; the online write is nested in this
                    // callback and waited for there.
                    IAsyncResult result = _OfflineDataSource.BeginRead(new OperationContext() { OperationMode = OperationMode.Offline }, itemsToRead, response =>
                    {

                        DpiList<ReadResult> readResult = _OfflineDataSource.EndRead(response);
                        if (readResult == null)
                        {
                            _Log.Error("DeviceModel::ProcessDownload:Read Failed. Return response is null or invalid", LogType.Application);
                            downloadResult = false;
                            return;
                        }
                        // Any bad status fails the group before anything is written to the device.
                        var failure = readResult?.Find(R => R.IsStatusBad());
                        if (failure != null)
                        {
                            var failureMsg = new StringBuilder("Read Offline failed for the below Items.");

                            foreach (var downloadItem in readResult.FindAll(R => R.IsStatusBad()))
                            {

                                VariableDefinition vblDef = _FDADeviceConfiguration?.GetVariableDefinition(downloadItem.Name);

                                failureMsg.AppendLine(_ResourceProvider?.GetString(vblDef.Label));
                            }

                            _Log.Error(string.Format("DeviceModel::ProcessDownload: {0}", failureMsg.ToString()), LogType.Application);
                            downloadResult = false;
                            errorCallback?.Invoke(failureMsg.ToString());
                            return;
                        }

                        //write the readValue on to itemToWrite
                        DpiList<WriteSpecifier> itemsToWrite = new DpiList<WriteSpecifier>();
                        // Writes to the device are sent with Priorities.High.
                        var writeContext = new OperationContext() { Priority = Priorities.High, OperationMode = OperationMode.Online };
                        foreach (var item in readResult)
                        {
                            if (item == null)
                            {
                                continue;
                            }

                            WriteSpecifier wItem = new WriteSpecifier(item.Name, item.Value);
                            itemsToWrite.Add(wItem);
                        }

                        IAsyncResult writeAsyncResult = _OnlineDataSource?.BeginWrite(writeContext, itemsToWrite, writeResponse =>
                        {
                            DpiList<WriteResult> writeResult = _OnlineDataSource?.EndWrite(writeResponse);
                            if (writeResult == null)
                            {
                                downloadResult = false;
                                return;
                            }
                            // Item write failures are collected with their localized labels and
                            // reported together; a null write result only clears the flag, with no
                            // report.
                            var itemResult = writeResult.Find(W => W.IsStatusBad());
                            if (itemResult != null)
                            {
                                StringBuilder writeFailureMsg = new StringBuilder();
                                writeFailureMsg.AppendLine("Write Item Failed for the below Items.");
                                foreach (var item in writeResult.FindAll(W => W.IsStatusBad()))
                                {
                                    var varDef = _FDADeviceConfiguration.GetVariableDefinition(item.Name);
                                    if (varDef == null)
                                    {
                                        continue;
                                    }

                                    writeFailureMsg.AppendLine(_ResourceProvider.GetString(varDef?.Label));


                                }

                                downloadResult = false;
                                errorCallback?.Invoke(writeFailureMsg.ToString());

                            }


                            // As in upload, only the last group's callback completes the operation
                            // here.
                            if (itemsDownloaded < downloadItemCount)
                            {
                                return;
                            }

                            if (!asyncOperation.IsCompleted)
                            {
                                asyncOperation.Complete(downloadResult);
                            }

                        }, null);

                        // Keeps the read callback from returning before the online write has
                        // signalled completion.
                        writeAsyncResult.AsyncWaitHandle.WaitOne();

                    }, null);

                    result.AsyncWaitHandle.WaitOne();

                    itemsDownloaded++;



                }
                // Completes the operation when the last group's callbacks returned early.
                if (!asyncOperation.IsCompleted)
                {
                    asyncOperation.Complete(downloadResult);
                }
            }
            catch (DpiAsyncOperationCancelledException e)
            {
                // Cancellation is logged and handed to the operation; downloadResult reflects only
                // the groups finished before it.
                _Log.Exception(string.Format("DeviceModel::ProcessDownload:Exception occured during download operation. Exception Message => {0}", e.Message), e, LogType.Application);
                asyncOperation.HandleException(e);
            }

            return downloadResult;
        }

        #endregion
        /// <summary>
        /// Builds the offline data source from the registry entry named offline in any letter case.
        /// Its type is constructed with the channel, container and logger, and then initialized
        /// with an empty string instead of a protocol configuration. Each failure is logged and
        /// leaves _OfflineDataSource as it was.
        /// </summary>
        private void InitializeDataSource(ICommunicationChannel communicationChannel)
        {
            if (_DeviceDefinition == null || communicationChannel == null)
            {
                _Log.Error("DeviceModel::InitializeDataSource:Failed to initialize the offline dataSource, input arguments are invalid or null", LogType.Application);
                return;
            }


            DataSources dataSources = _DeviceDefinition.DataSources;
            if (dataSources == null || dataSources.DataSource == null)
            {
                _Log.Error("DeviceModel::InitializeDataSource:Failed to initialize the offline dataSource, unable to retrive dataSources from device Registry", LogType.Application);
                return;
            }

            DataSourceType dataSource = dataSources.DataSource.Find(D => D.Name.ToLower().Equals("offline"));
            if (dataSource == null)
            {
                _Log.Error("DeviceModel::InitializeDataSource:Failed to initialize the offline dataSource, could not find the online dataSource definitions", LogType.Application);
                return;
            }

            Type sourceType = _TypeLoader.LoadType(dataSource.Type);
            if (sourceType == null)
            {
                _Log.Error(string.Format("DeviceModel::InitializeDataSource:Failed to initialize online datasource - {0}, failed to load DatasSource Type {1}", dataSource.Name, dataSource.Type), LogType.Application);
                return;
            }

            try
            {
                _OfflineDataSource = Activator.CreateInstance(sourceType, communicationChannel, _DPIContainer, _Log) as IDataSource;
            }
            catch (Exception e)
            {
                _Log.Exception(string.Format("DeviceModel::InitializeDataSource:Failed to create DataSource Type instance for the type {0}", sourceType), e, LogType.Application);
                return;
            }

            _OfflineDataSource.Initialize(string.Empty);

        }

        /// <summary>
        /// Works on a copy of the queue items, so entries can be removed from the live queue inside
        /// the loop. Each removed entry has its async result cancelled; entries that are null or
        /// have no async result stay queued. The lock serializes this with other code that takes
        /// _RequestQueueLock.
        /// </summary>
        private void CancelAllRequest()
        {
            lock (_RequestQueueLock)
            {
                List<DPIRequest> dpiRequests = _RequestQueue.QueueItems.ToList();
                foreach (DPIRequest item in dpiRequests)
                {
                    if (item == null || item.AsyncResult == null)
                    {
                        continue;
                    }
                    _RequestQueue?.QueueItems.Remove(item);
                    item.AsyncResult.Cancel();
                }
            }
        }
        /// <summary>
        /// When the state drops to false, queued requests are cancelled first, so subscribers are
        /// notified only afterwards; when the state becomes true, subscribers are only notified.
        /// </summary>
        public void OnOnlineStateChange(bool state)
        {
            if (state == false)
            {
                this.CancelAllRequest();

            }

            if (_OnlineStateChangedEvent != null)
            {
                _OnlineStateChangedEvent(state);
            }
        }

        #endregion //DataSource

        #region
        /// <summary>
        /// Releases owned parts in a fixed order. The read-complete handlers are detached before
        /// each manager is disposed, so the managers no longer call into this object once the reset
        /// events are closed. Then come the events, both data sources, widgets, UI configuration,
        /// validators, FDA configuration, data items and the frame UI. Each field is set to null,
        /// so a second call skips what was already released, and base.Dispose runs whether or not
        /// disposing is true.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (_FeatureManager != null)
                {
                    _FeatureManager.FeaturesReadComplete -= OnFeaturesReadComplete;
                    _FeatureManager.Dispose();
                    _FeatureManager = null;
                }

                if (_FormatterManager != null)
                {
                    _FormatterManager.FormattersReadComplete -= OnFormattersReadComplete;
                    _FormatterManager.Dispose();
                    _FormatterManager = null;
                }

                if (_FormatterResetEvent != null)
                {
                    _FormatterResetEvent.Close();
                    _FormatterResetEvent = null;
                }

                if (_FeatureResetEvent != null)
                {
                    _FeatureResetEvent.Close();
                    _FeatureResetEvent = null;
                }

                //datasource
                if (_OnlineDataSource != null)
                {
                    _OnlineDataSource.Dispose();
                    _OnlineDataSource = null;
                }

                if (_OfflineDataSource != null)
                {
                    _OfflineDataSource.Dispose();
                    _OfflineDataSource = null;
                }

                if (_WidgetCollection != null)
                {
                    _WidgetCollection.Dispose();
                    _WidgetCollection = null;
                }

                if (_UIConfiguration != null)
                {
                    _UIConfiguration.Dispose();
                    _UIConfiguration = null;
                }

                if (_ValidatorManager != null)
                {
                    _ValidatorManager.Dispose();
                    _ValidatorManager = null;
                }

                if (_FDADeviceConfiguration != null)
                {
                    _FDADeviceConfiguration.Dispose();
                    _FDADeviceConfiguration = null;
                }

                if (_VariableCollection != null)
                {
                    // Data items are only removed from the collection, not disposed.
                    _VariableCollection.Clear();
                    _VariableCollection = null;
                }

                if (_FrameUi != null)
                {
                    _FrameUi.Dispose();
                    _FrameUi = null;
                }
                //just reference to null if _Container is allocated outside this class. don't need to dispose because are allocated outside.
                _TypeLoader = null;
                _ControlFactory = null;

            }
            base.Dispose(disposing);
        }
        #endregion

    }
}
