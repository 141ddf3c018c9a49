/*
 * Provides the shared plumbing for device drivers: the constructor takes the logger, package and
 * type loader from the supplied container, and InitializeFDAConfiguration later resolves and loads
 * the device configuration that GetVariableDefinition reads from. Subclasses supply
 * initialization, feature checks, formatting and the asynchronous read, write and cancel
 * operations. They can call InitializeFeatures and InitializeFormatters to build managers that
 * receive this device and its logger. GetVariableDefinition only works after
 * InitializeFDAConfiguration has run; until then it logs an error and returns null. Disposal
 * releases the resource provider and the container itself.
 */
namespace uDPI.Device
{
    using System;
    using System.Windows;
    using uDPI.Common;
    using uDPI.Configuration;
    using uDPI.Core;
    using uDPI.DataTypes;
    using uDPI.Delegates;
    using uDPI.Feature;
    using uDPI.Formatters;
    using uDPI.Localization;
    using uDPI.Log;
    using uDPI.Util;

    public abstract class DeviceBase : IDeviceBase, IDisposable
    {

        #region Protected members

        protected ILogger _Log = null;
        protected IDPIContainer _DPIContainer = null;
        protected DeviceType _DeviceDefinition = null;
        protected IResourceProvider _ResourceProvider = null;
        protected IFormatterManager _FormatterManager = null;
        protected IFeatureManager _FeatureManager = null;
        protected IDPIPackage _Package = null;
        protected ITypeLoader _TypeLoader = null;
        protected FDADeviceConfiguration _FDADeviceConfiguration = null;


        #endregion

        #region Constructor / Destructors

        /// <summary>
        /// The container is stored first so that Dispose can release it later. The logger, package
        /// and type loader are resolved only once here, so a later change to the container's
        /// registrations does not reach this device.
        /// </summary>
        public DeviceBase(IDPIContainer container)
        {
            _DPIContainer = container;

            // Resolve the logger
            _Log = container.Resolve<ILogger>();

            // Resolve the DPIPackage to access the definition
            _Package = container.Resolve<IDPIPackage>();

            // Resolve the type loader
            _TypeLoader = container.Resolve<ITypeLoader>();
            
        }

        #endregion

        #region Public Properties

        public IDPIContainer Container { get { return _DPIContainer; } }

        public DeviceType DeviceDefinition { get { return _DeviceDefinition; } }

        public IResourceProvider ResourceProvider { get { return _ResourceProvider; } }

        public IFormatterManager FormatterManager { get { return _FormatterManager; } }

        public IFeatureManager FeatureManager { get { return _FeatureManager; } }

        public IDPIPackage Package { get { return _Package; } }

        public ITypeLoader TypeLoader { get { return _TypeLoader; } }

        public FDADeviceConfiguration FDADeviceConfiguration { get { return _FDADeviceConfiguration; } }
        #endregion

        #region Public Methods

        /// <summary>
        /// Returns false in three cases: the container yields no configuration object, configPath
        /// is null or empty, or Load reports failure. In the empty-path case the resolved instance
        /// is still kept in _FDADeviceConfiguration, but nothing is loaded into it, and the method
        /// returns false.
        /// </summary>
        public virtual bool InitializeFDAConfiguration(string configPath)
        {
            bool bRetVal = false;
            // Whatever the container returns replaces any configuration held from an earlier call,
            // even if the load that follows fails.
            _FDADeviceConfiguration = _DPIContainer.Resolve<FDADeviceConfiguration>();
            if (_FDADeviceConfiguration == null)
            {
                _Log.Error("DeviceBase::InitializeFDAConfiguration:Failed to create _FDADeviceConfiguration instance", LogType.Application);
            }
            else
            {
                if (!string.IsNullOrEmpty(configPath))
                {
                    bRetVal = _FDADeviceConfiguration.Load(configPath);
                }
            }
            return bRetVal;
        }

        public abstract bool Initialize();

        public abstract bool IsFeatureEnabled(string name);

        public abstract bool IsFeatureSetMatch(string exprn);

        /// <summary>
        /// This method will return the formatted text
        /// based upon the specified formatter and a value
        /// </summary>
        public abstract string GetFormattedText(string formatterType, Object value, string formatString);

        /// <summary>
        /// This method will be used to perform asynchronous read
        /// based upon the device
        /// </summary>
        public abstract IAsyncResult Read(OperationContext context, DpiList<ReadSpecifier> itemsToRead, DeviceReadCallback readCallback, AsyncCallback callback, object asyncState);

        /// <summary>
        /// This method will be used to perform asynchronous write
        /// based upon the device
        /// </summary>
        public abstract IAsyncResult Write(OperationContext context, DpiList<WriteSpecifier> itemsToWrite, DeviceWriteCallback writeCallback, AsyncCallback callback, object asyncState);

        /// <summary>
        /// This method will be used to cancel the currently executing operation 
        /// </summary>
        public abstract void CancelRequest(IAsyncResult asyncResult, OperationMode operationMode);

        /// <summary>
        /// The lookup goes configuration, then the "variableSection" section, then the element
        /// called name. A missing step at any level logs an error and returns null instead of
        /// throwing, so callers must check for null.
        /// </summary>
        public VariableDefinition GetVariableDefinition(string name)
        {
            Guard.StringNotNullOrEmpty(name, "name");

            // Get the Configuration section
            if (_FDADeviceConfiguration == null)
            {
                _Log.Error("DeviceBase :: GetVariableDefinition : Failed to get variable definition, FDADeviceConfiguration is null", LogType.Application);
                return null;
            }

            Section variableSection = FDADeviceConfiguration.GetSection("variableSection");
            if (variableSection == null)
            {
                _Log.Error(string.Format("DeviceBase :: GetVariableDefinition : Failed to get variable definition for variable {0}, dataItemSection is null or not in xml", name), LogType.Application);
                return null;
            }

            IConfigurationElement config = variableSection.GetElement(name);
            // An element that exists but is some other configuration type is treated like a
            // missing one. This means the method only ever returns a VariableDefinition or null.
            if (config == null || !(config is VariableDefinition))
            {
                _Log.Error(string.Format("DeviceBase :: GetVariableDefinition : Failed to get variable definition for variable {0}, failed to create Configuration element", name), LogType.Application);
                return null;
            }

            return config as VariableDefinition;
        }

        /// <summary>
        /// Runs the managed cleanup through Dispose(true), then tells the runtime that finalization
        /// is no longer needed.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion

        #region protected Methods

        /// <summary>
        /// The manager is created once and then reused. A second call runs Initialize again on the
        /// same instance rather than building a new one, and the return value is whatever
        /// Initialize reports.
        /// </summary>
        protected virtual bool InitializeFeatures()
        {
            // Instantiate if never done so before
            if (_FeatureManager == null)
            {
                _FeatureManager = new FeatureManager(this, _Log);
            }

            return _FeatureManager.Initialize();
        }

        /// <summary>
        /// Follows the same lazy create-then-initialize rule as InitializeFeatures, so repeated
        /// calls reuse the existing formatter manager.
        /// </summary>
        protected virtual bool InitializeFormatters()
        {
            // Instantiate if never done so before
            if (_FormatterManager == null)
            {
                _FormatterManager = new FormatterManager(this, _Log);
            }
            return _FormatterManager.Initialize();
        }

        /// <summary>
        /// Cleanup happens only when disposable is true. Each field is set to null after it is
        /// disposed, so a second Dispose call skips it. The feature manager, formatter manager and
        /// loaded configuration are not released here.
        /// </summary>
        protected virtual void Dispose(bool disposable)
        {
            if (disposable)
            {
                // Dispose resource provider
                if (_ResourceProvider != null)
                {
                    _ResourceProvider.Dispose();
                    _ResourceProvider = null;
                }

                //Dispose Container
                if (_DPIContainer != null)
                {
                    // After this point the Container property returns null.
                    _DPIContainer.Dispose();
                    _DPIContainer = null;
                }
            }
        }
        #endregion
    }
}
