/*
 * Moves parameter values between two data sources of a device. The offline source is built at
 * construction from a communication channel, and the online source is built later by
 * EnableCommunication; both types are loaded by name from the device definition's data source
 * entries. Read, Write and CancelRequest send each request to one of the two by OperationMode.
 * Upload reads grouped variables online and writes them offline, and download goes the other way;
 * each runs on a thread-pool thread that first waits for features and formatters, then handles one
 * group at a time. EndUpload and EndDownload return the boolean stored in the operation that the
 * Begin methods return.
 */
#region NameSpaces

using System;
using System.Collections.Generic;
using System.Linq;
using uDPI.Core;
using uDPI.Common;
using uDPI.Delegates;
using uDPI.DataTypes;
using ProgressInfo = uDTM.Common.DataContracts.ProgressInfo;
using AbortMessage = uDTM.Common.DataContracts.AbortMessage;
using ProgressCallback = uDTM.Common.ProgressCallback;
using AbortCallback = uDTM.Common.AbortCallback;
using ErrorCallback = uDTM.Common.ErrorCallback;
using uDPI.Localization;
using uDPI.Communication;
using uDPI.DataAccess;
using uDPI.DataAccess.Online;
using uDPI.Log;
using uDPI.Util;
using System.Threading;
using System.Text;

#endregion

namespace uDPI.Device
{
    /// <summary>
    /// Extends DeviceBase, which supplies the log, container, type loader, resource provider,
    /// feature and formatter managers and device configuration used below. Dispose releases both
    /// data sources, the managers and the two events.
    /// </summary>
    public class ServerDevice : DeviceBase, Device.IServerDevice
    {
        /// <summary>
        /// Culture name handed to the resource provider at construction and loaded into it again at
        /// the end of Initialize.
        /// </summary>
        private string _CurrentCulture = null;

        /// <summary>
        /// Set only by InitializeDataSource. When the constructor without a channel is used it
        /// stays null, so offline reads and writes return null.
        /// </summary>
        protected uDPI.DataAccess.IDataSource _OfflineDataSource = null;
        /// <summary>
        /// Null until EnableCommunication succeeds and again after DisableCommunication, which is
        /// why the transfer code reaches it through null-conditional calls.
        /// </summary>
        protected uDPI.DataAccess.IDataSource _OnlineDataSource = null;
        /// <summary>
        /// Signalled by OnFeaturesReadComplete to release the thread blocked in ReadFeatureManager;
        /// created on first use and closed in Dispose.
        /// </summary>
        AutoResetEvent _FeatureResetEvent = null;
        /// <summary>
        /// Signalled by OnFormattersReadComplete to release the thread blocked in
        /// ReadFormatterManager; created on first use and closed in Dispose.
        /// </summary>
        AutoResetEvent _FormatterResetEvent = null;


        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="ServerDevice"/> class.
        /// </summary>
        /// <param name="deviceType">The device definition.</param>
        /// <param name="container">The container.</param>
        /// <param name="currentCulture">The current culture.</param>
        public ServerDevice(DeviceType deviceType, IDPIContainer container, string currentCulture)
            : base(container)
        {
            _DeviceDefinition = deviceType;
            _CurrentCulture = currentCulture;
            _DPIContainer = container;
            // The resource provider is built from the culture plus the inherited log and package,
            // then registered in the container as the IResourceProvider instance so other
            // components resolve this one.
            _ResourceProvider = new ResourceProvider(currentCulture, _Log, _Package);
            _DPIContainer.RegisterInstanceWithLifetimeManager<IResourceProvider>(_ResourceProvider);
        }



        /// <summary>
        /// Initializes a new instance of the <see cref="ServerDevice"/> class.
        /// </summary>
        /// <param name="deviceType">The device definition.</param>
        /// <param name="container">The container.</param>
        /// <param name="communicationChannel">The communication channel of the offline data source.</param>
        /// <param name="currentCulture">The current culture.</param>
        public ServerDevice(DeviceType deviceType, IDPIContainer container, ICommunicationChannel communicationChannel, string currentCulture)
            : this(deviceType, container, currentCulture)
        {
            // Chains to the other constructor first, so the resource provider exists before the
            // offline source is created. A failure here is only logged and leaves
            // _OfflineDataSource null.
            InitializeDataSource(communicationChannel);
        }
        #endregion

        #region Methods
        /// <summary>
        /// Walks the device definition down to the FDA configuration path and loads that
        /// configuration, then the features and formatters, and finally the language culture. A
        /// missing link or a failed configuration load returns false at once; a feature failure is
        /// logged and the method goes on.
        /// </summary>
        public override bool Initialize()
        {
            bool bRet = false;
            if (_DeviceDefinition == null)
            {
                _Log.Error(@"ServerDevice::Initialize:Device Initialization Failed. Device Definition is Null.", LogType.Application);
                return false;
            }

            // PacakgeInfo holds the package entry from the device registry. Without it, or without
            // its FDA configuration path, nothing is loaded and the result is false.
            if (_DeviceDefinition.PacakgeInfo == null)
            {
                _Log.Error(@"ServerDevice::Initialize: Device Initialization Failed. Client device definition not found in device registry.", LogType.Application);
                return false;
            }

            if (_DeviceDefinition.PacakgeInfo.FdaConfiguration == null)
            {
                _Log.Error(@"ServerDevice::Initialize: Device Initialization Failed. UI Configuration path not found in device registry.", LogType.Application);
                return false;
            }

            string fdaConfigurationPath = _DeviceDefinition.PacakgeInfo.FdaConfiguration;

            bRet = InitializeFDAConfiguration(fdaConfigurationPath);
            if (!bRet)
            {
                _Log.Error(string.Format(@"ServerDevice::Initialize:Device Initialization Failed. Failed to initialize th FDA Configuration {0}", fdaConfigurationPath), LogType.Application);
                return false;
            }


            //Initialize the Features and Formatters
            bRet = InitializeFeatures();
            if (!bRet)
            {
                _Log.Error(@"ServerDevice::Initialize:Failed to initialize the features", LogType.Application);
            }

            // bRet is overwritten here, so once the configuration has loaded, the returned value
            // reflects only InitializeFormatters. The culture is loaded either way.
            bRet = InitializeFormatters();
            if (!bRet)
            {
                _Log.Error(@"ServerDevice::Initialize:Failed to initialize the formatters", LogType.Application);
            }
            _ResourceProvider.LoadLanguageCulture(_CurrentCulture);
            return bRet;
        }

        /// <summary>
        /// Creates the online data source from the "online" entry of the definition's data sources.
        /// Names are lowercased before the comparison, so "Online" matches too. It returns false,
        /// with a log entry, for a null channel, missing entries, a type that can't be loaded, a
        /// constructor exception or a missing protocol configuration.
        /// </summary>
        public bool EnableCommunication(IOnlineCommunicationChannel communicationChannel)
        {
            if(communicationChannel == null)
            {
                _Log.Error(@"ServerDevice::EnableCommunication:Failed to initialize the online dataSource, input arguments are invalid or null", LogType.Application);
                return false;
            }
            //retrive the dataSource
            DataSources dataSources = _DeviceDefinition.DataSources;
            // Returns made before DisableCommunication runs leave any current online source in
            // place. That covers missing data sources, a missing "online" entry and a type that
            // can't be loaded.
            if (dataSources == null || dataSources .DataSource == null)
            {
                _Log.Error(@"ServerDevice::EnableCommunication:Failed to initialize the online dataSource, unable to retrive dataSources from device Registry", LogType.Application);
                return false;
            }

            //get the online datasource
            DataSourceType dataSourceType = dataSources.DataSource.Find(D => D.Name.ToLower().Equals("online"));
            if(dataSourceType == null)
            {
                _Log.Error(@"ServerDevice::EnableCommunication:Failed to initialize the online dataSource, could not find the online dataSource definitions", LogType.Application);
                return false;
            }

            //get the dynamic dataSource type
            Type type = _TypeLoader.LoadType(dataSourceType.Type);
            if (type == null)
            {
                _Log.Error(string.Format(@"ServerDevice::EnableCommunication:Failed to initialize online datasource - {0}, failed to load DatasSource Type {1}", dataSourceType.Name, dataSourceType.Type), LogType.Application);
                return false;
            }
            // The existing online source is disposed before the new one is created, so a second
            // call replaces the first source. If creation then fails, _OnlineDataSource stays
            // null.
            DisableCommunication();
            try
            {
                // The loaded type must have a constructor taking the channel, container and log in
                // this order; Activator throws otherwise, and the catch turns that into false.
                _OnlineDataSource = Activator.CreateInstance(type, communicationChannel, _DPIContainer, _Log) as uDPI.DataAccess.IDataSource;
            }
            catch (Exception e)
            {
                _Log.Exception(string.Format(@"ServerDevice::EnableCommunication:Failed to create DataSource Type instance for the type {0}", type), e, LogType.Application);
                return false;
            }
            if (_DeviceDefinition == null || _DeviceDefinition.PacakgeInfo == null || _DeviceDefinition.PacakgeInfo.ProtocolConfiguration == null)
            {
                _Log.Error(@"ServerDevice::EnableCommunication:Failed to initialize DataSource, could not find the protocol configuration in deviceType", LogType.Application);
                return false;
            }
            // The online source gets the package's protocol configuration, whereas
            // InitializeDataSource gives the offline source string.Empty.
            _OnlineDataSource.Initialize(_DeviceDefinition.PacakgeInfo.ProtocolConfiguration);
            return true;

        }

        /// <summary>
        /// Disposes and clears the online source. It returns true in every case, including when no
        /// source exists, so repeated calls do nothing further.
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

        // overrides for ReadWrite operations.
        public override IAsyncResult Read(OperationContext context, DpiList<ReadSpecifier> itemsToRead, DeviceReadCallback readCallback, AsyncCallback callback, object asyncState)
        {
            // Online mode picks the online source and every other mode picks the offline one. With
            // no source for that mode the error is logged and null is returned, so callers must
            // check before waiting on the result.
            IDataSource dataSource = context.OperationMode == OperationMode.Online ? _OnlineDataSource : _OfflineDataSource;

            if (dataSource == null)
            {
                _Log.Error(@"ServerDevice::Read:Failed to read the request parameter items, dataSource is null", LogType.Application);
                return null;
            }

            // The wrapper carries the caller's callback and state and is completed only after
            // readCallback has run. Read itself returns the data source's IAsyncResult, which is
            // the handle CancelRequest passes on to Cancel.
            var asyncOperation = new DpiAsyncOperation(callback, asyncState);

            var iar = dataSource.BeginRead(context, itemsToRead, delegate(IAsyncResult result)
            {
                // readCallback is invoked even when EndRead returns null, so handlers must accept
                // a null result.
                var readResult = dataSource.EndRead(result);
                if (readResult == null)
                {
                    _Log.Error(@"ServerDevice::Read:Read Failed. Return response is null or invalid", LogType.Application);
                }
                readCallback(readResult);
                asyncOperation.Complete();
            }, null);
            return iar;
        }

        public override IAsyncResult Write(OperationContext context, DpiList<WriteSpecifier> itemsToWrite, DeviceWriteCallback writeCallback, AsyncCallback callback, object asyncState)
        {
            // Same routing and order as Read: the write results, or null when EndWrite fails, go
            // to writeCallback before the wrapper completes.
            IDataSource dataSource = context.OperationMode == OperationMode.Online ? _OnlineDataSource : _OfflineDataSource;

            if (dataSource == null)
            {
                _Log.Error(@"ServerDevice::Write:Failed to write the request parameter items, dataSource is null", LogType.Application);
                return null;
            }

            var asyncOperation = new DpiAsyncOperation(callback, asyncState);

            var iar = dataSource.BeginWrite(context, itemsToWrite, delegate(IAsyncResult result)
            {
                var writeResult = dataSource.EndWrite(result);
                if (writeResult == null)
                {
                    _Log.Error(@"ServerDevice::Write:Write Failed. Return response is null or invalid", LogType.Application);
                }
                writeCallback(writeResult);
                asyncOperation.Complete();
            }, null);
            return iar;
        }

        /// <summary>
        /// The mode alone decides which source's Cancel gets the handle, so it must match the mode
        /// the request was started with. Null handles and absent sources are ignored.
        /// </summary>
        public override void CancelRequest(IAsyncResult asyncResult, OperationMode operationMode)
        {
            if (asyncResult == null)
                return;
            IDataSource dataSource = operationMode == OperationMode.Online ? _OnlineDataSource : _OfflineDataSource;
            if (dataSource != null)
                dataSource.Cancel(asyncResult);
        }

        /// <summary>
        /// Returns false for an empty name or a missing feature manager, so apart from the log a
        /// caller cannot tell those cases from a disabled feature.
        /// </summary>
        public override bool IsFeatureEnabled(string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                _Log.Error(@"ServerDevice :: IsFeatureEnabled : Failed to check condition, argument is null", LogType.Application);
                return false;
            }

            if (_FeatureManager == null)
            {
                _Log.Error(string.Format(@"ServerDevice :: IsFeatureEnabled : Failed to check condition for {0} feature, Feature Manager is null", name), LogType.Application);
                return false;
            }
            return _FeatureManager.IsFeatureEnabled(name);
        }

        /// <summary>
        /// Evaluates a feature-set expression through the feature manager. ProcessDownload uses it
        /// on each variable's IncludeIf to decide whether a group is transferred. Empty input or no
        /// manager gives false.
        /// </summary>
        public override bool IsFeatureSetMatch(string expressionString)
        {
            if (string.IsNullOrEmpty(expressionString))
            {
                _Log.Error(@"DeviceBase :: IsFeatureSetMatch : Failed to match expression, argument is null", LogType.Application);
                return false;
            }

            if (_FeatureManager == null)
            {
                _Log.Error(string.Format(@"DeviceBase :: IsFeatureSetMatch : Failed to match expression, expressionString {0}, Feature Manager is null", expressionString), LogType.Application);
                return false;
            }
            return _FeatureManager.IsFeatureSetMatch(expressionString);
        }

        /// <summary>
        /// The early empty-string return applies only when a formatter type is named and the value
        /// is null; with no formatter type, a null value still reaches the formatter manager. A
        /// missing manager also yields an empty string.
        /// </summary>
        public override string GetFormattedText(string formatterType, object value, string formatString)
        {
            if (!string.IsNullOrEmpty(formatterType) && value == null)
            {
                _Log.Debug(@"DeviceBase :: GetFormatterText : Error getting the formatted text, argument is null returning empty string", LogType.Application);
                return string.Empty;
            }

            if (_FormatterManager == null)
            {
                _Log.Debug(@"DeviceBase :: GetFormatterText : Error getting the formatted text, Formatter Manager pointer is null", LogType.Application);
                return string.Empty;
            }

            return _FormatterManager.GetFormattedText(formatterType, value, formatString);
        }

        /// <summary>
        /// Starts a full upload and returns at once. The worker completes the returned operation
        /// with false here when the online source is absent or lists nothing to upload, raising the
        /// abort callback first; otherwise ProcessUpload completes it.
        /// </summary>
        public IAsyncResult BeginUpload(Guid invokeId, ProgressCallback progressCallback, AbortCallback abortCallback, ErrorCallback errorCallback, AsyncCallback callback, object asyncState)
        {
            // Created before the work is queued, so the caller can keep, wait on or cancel it
            // while the worker runs.
            var asyncOperation = new DpiAsyncOperation<bool>(invokeId, callback, asyncState);

            /// For Quezing Execution to threadpooland Signalling back the Results.

            ThreadPool.QueueUserWorkItem(delegate
            {
                // Each dictionary value is one group of variable names, which ProcessUpload reads
                // in a single request; the keys are not used.
                Dictionary<string, List<string>> uploadItemsDictionary = _OnlineDataSource?.GetUploadItemsInChronologicalOrder();

                if (uploadItemsDictionary == null || uploadItemsDictionary.Count == 0)
                {
                    abortCallback(new AbortMessage("No items to upload, data exchange impossible!!!"));
                    _Log.Error(@"ServerDevice::BeginUpload:Unable to start the upload operation, failed to get the upload items", LogType.Application);

                    asyncOperation?.Complete(false);
                    return;
                }
                List<List<string>> uploadItems = uploadItemsDictionary?.Values.ToList();
                ProcessUpload(uploadItems, progressCallback, abortCallback, errorCallback, asyncOperation);
            });
            return asyncOperation;

        }

        

        /// <summary>
        /// Uploads only the given specifiers. The online source groups them by command for the
        /// upload operation, and each group is then handled as in the full upload. An empty request
        /// or an empty grouping aborts with false.
        /// </summary>
        public IAsyncResult BeginUpload(Guid invokeId, DpiList<ReadSpecifier> uploadItems, ProgressCallback progressCallback, AbortCallback abortCallback, ErrorCallback errorCallback, AsyncCallback callback, object asyncState)
        {
            var asyncOperation = new DpiAsyncOperation<bool>(invokeId, callback, asyncState);

            /// For Quezing Execution to threadpooland Signalling back the Results.
            ThreadPool.QueueUserWorkItem(delegate
            {
                if (uploadItems == null || uploadItems.Count == 0)
                {
                    abortCallback(new AbortMessage("No items to upload, data exchange impossible!!!"));
                    _Log.Error(@"ServerDevice::BeginCustomUpload:Unable to start the upload operation, failed to get the upload items", LogType.Application);

                    asyncOperation?.Complete(false);
                    return;
                }
                Dictionary<string, List<string>> getCustomItemsDictionary = _OnlineDataSource?.GroupVariablesByCommand(uploadItems, Operations.Upload);


                if (getCustomItemsDictionary == null || getCustomItemsDictionary.Count == 0)
                {
                    abortCallback(new AbortMessage("No items to upload, data exchange impossible!!!"));
                    _Log.Error(@"ServerDevice::BeginCustomUpload:Unable to start the upload operation, failed to get the upload items", LogType.Application);

                    asyncOperation?.Complete(false);
                    return;
                }
                ProcessUpload(getCustomItemsDictionary?.Values.ToList(), progressCallback, abortCallback, errorCallback, asyncOperation);
            });

            return asyncOperation;
        }


          
        /// <summary>
        /// Returns false for a handle not created by the Begin methods, otherwise the stored
        /// result. A false result covers aborts, failed reads and failed writes alike.
        /// </summary>
        public bool EndUpload(IAsyncResult asyncResult)
        {
            DpiAsyncOperation<bool> dpiAsyncResult = asyncResult as DpiAsyncOperation<bool>;
            if (dpiAsyncResult == null)
                return false;
            return dpiAsyncResult.Result;
        }

        /// <summary>
        /// Download counterpart of BeginUpload. The online source supplies the download groups, but
        /// ProcessDownload reads their values from the offline source and writes them online.
        /// </summary>
        public IAsyncResult BeginDownload(Guid invokeId, ProgressCallback progressCallback, AbortCallback abortCallback, ErrorCallback errorCallback, AsyncCallback callback, object asyncState)
        {
            var asyncOperation = new DpiAsyncOperation<bool>(invokeId, callback, asyncState);

            /// For Quezing Execution to threadpooland Signalling back the Results.

            ThreadPool.QueueUserWorkItem(delegate
            {
                Dictionary<string, List<string>> downloadItemsDictionary = _OnlineDataSource?.GetDownloadItemsInChronologicalOrder();

                if (downloadItemsDictionary == null || downloadItemsDictionary.Count == 0)
                {
                    abortCallback(new AbortMessage("No items to download, data exchange impossible!!!"));
                    _Log.Error(@"ServerDevice::BeginDownload:Unable to start the download operation, failed to get the download items", LogType.Application);

                    asyncOperation?.Complete(false);
                    return;
                }

                List<List<string>> downloadItems = downloadItemsDictionary?.Values.ToList();
                ProcessDownload(downloadItems, progressCallback, abortCallback, errorCallback, asyncOperation);
            });
            return asyncOperation;
        }

        /// <summary>
        /// Like the custom upload, except the grouping uses Operations.DownLoading and the groups
        /// go through ProcessDownload.
        /// </summary>
        public IAsyncResult BeginDownload(Guid invokeId, DpiList<ReadSpecifier> downloadItems, ProgressCallback progressCallback, AbortCallback abortCallback, ErrorCallback errorCallback, AsyncCallback callback, object asyncState)
        {
            var asyncOperation = new DpiAsyncOperation<bool>(invokeId, callback, asyncState);

            /// For Quezing Execution to threadpooland Signalling back the Results.

            ThreadPool.QueueUserWorkItem(delegate
            {
                if (downloadItems == null || downloadItems.Count == 0)
                {
                    abortCallback(new AbortMessage("No items to download, data exchange impossible!!!"));
                    _Log.Error(@"ServerDevice::BeginCustomDownload:Unable to start the download operation, failed to get the download items", LogType.Application);

                    asyncOperation?.Complete(false);
                    return;
                }
                Dictionary<string, List<string>> getCustomItemsDictionary = _OnlineDataSource?.GroupVariablesByCommand(downloadItems, Operations.DownLoading);


                if (getCustomItemsDictionary == null || getCustomItemsDictionary.Count == 0)
                {
                    abortCallback(new AbortMessage("No items to download, data exchange impossible!!!"));
                    _Log.Error(@"ServerDevice::BeginCustomDownload:Unable to start the download operation, failed to get the download items", LogType.Application);

                    asyncOperation?.Complete(false);
                    return;
                }

                List<List<string>> dynamicDownloadItems = getCustomItemsDictionary?.Values.ToList();
                ProcessDownload(dynamicDownloadItems, progressCallback, abortCallback, errorCallback, asyncOperation);
            });
            return asyncOperation;
        }



        /// <summary>
        /// Same contract as EndUpload: false for a foreign handle, otherwise the stored download
        /// result.
        /// </summary>
        public bool EndDownload(IAsyncResult asyncResult)
        {
            DpiAsyncOperation<bool> dpiAsyncResult = asyncResult as DpiAsyncOperation<bool>;
            if (dpiAsyncResult == null)
                return false;
            return dpiAsyncResult.Result;
        }

        /// <summary>
        /// Requests cancellation on an operation returned by a Begin method; other handle types are
        /// ignored. The worker only checks at the start of each group, so a group already in
        /// transfer finishes first.
        /// </summary>
        public void CancelUploadDownload(IAsyncResult asyncResult)
        {
            DpiAsyncOperation dpiAsyncResult = asyncResult as DpiAsyncOperation;
            if (dpiAsyncResult == null)
                return;
            dpiAsyncResult.Cancel();
        }

       
        /// <summary>
        /// Runs on the worker thread. For each group it builds read specifiers from the names,
        /// reports progress, reads the group online and, if every item read well, writes the values
        /// offline. Each read and write is waited on before the next group starts, so groups run
        /// strictly one after another. Callers discard the returned flag; the outcome reaches them
        /// through asyncOperation.
        /// </summary>
        private bool ProcessUpload(List<List<string>> uploadItems, ProgressCallback progressCallback, AbortCallback abortCallback, ErrorCallback errorCallback, DpiAsyncOperation<bool> asyncOperation)
        {
            int itemsUploaded = 0;
            bool uploadResult = true;
            int uploadItemCount = uploadItems.Count;

            if (uploadItems == null || uploadItems.Count <= 0)
            {
                abortCallback(new AbortMessage("No items to upload, data exchange impossible!!!"));
                _Log.Error(@"ServerDevice::ProcessUpload:Unable to start the upload operation, failed to get the upload items", LogType.Application);

                asyncOperation?.Complete(false);
                return true;
            }

            /// To Fulfill Cache Data Validity when changed.
            if (_OnlineDataSource != null && _OnlineDataSource is uDPI.Cache.ICacheManager)
            {
                (_OnlineDataSource as uDPI.Cache.ICacheManager).ClearCache();
            }

            // Both calls block this thread until the managers report that their values have been
            // read online, before any group is transferred.
            ReadFeatureManager();
            ReadFormatterManager();

            // The counter starts at one, so the first report is already nonzero. With 4 groups the
            // reports are 25, 50, 75 and 100 percent, each sent before that group is read; with 3
            // groups truncation gives 33, 66 and 100.
            itemsUploaded = 1;
            short percentComplete = 1;
                try
                {
                    foreach (var item in uploadItems)
                    {
                        // Cancellation is checked only here, once per group; the exception jumps
                        // to the catch below.
                        asyncOperation?.ThrowIfCancellationRequested();
                        StringBuilder uploadMessage = new StringBuilder();
                        uploadMessage.Append(@"Uploading..");
                        DpiList<ReadSpecifier> itemsToRead = new DpiList<ReadSpecifier>();

                        foreach (var uploadItemName in item)
                        {
                            // Empty names and names without a variable definition are logged and
                            // left out of the request, so a group can end up with fewer specifiers
                            // than names, or none.
                            if (string.IsNullOrEmpty(uploadItemName))
                            {
                                _Log.Error(@"ServerDevice::ProcessUpload:UploadItemName doesn't contain item to Upload, uploadItemName Pointer is NULL", LogType.Application);
                                continue;
                            }

                            VariableDefinition uploadItemDef = _FDADeviceConfiguration.GetVariableDefinition(uploadItemName);

                            if (uploadItemDef == null)
                            {
                                _Log.Error(@"ServerDevice::ProcessUpload:Failed to get VariableDefinition, uploadItemDef Pointer is NULL", LogType.Application);
                                continue;
                            }

                            // The message starts with "Uploading.." and AppendLine puts a line
                            // break after each localized label.
                            uploadMessage.AppendLine(_ResourceProvider.GetString(uploadItemDef.Label));
                            itemsToRead.Add(new ReadSpecifier(uploadItemDef.Name));

                        }
                        var step = ((float)(itemsUploaded) / uploadItemCount);
                        percentComplete = (short)(step * 100F);
                        var progressInfo = new ProgressInfo((int)percentComplete) { Message = uploadMessage.ToString() };
                        progressCallback(progressInfo);

                        /// Synchronous call to the BeginRead to operate in its own cluster
                        /// besides getting asynchronous caused performance issues.
                        var ar =  _OnlineDataSource?.BeginRead(new OperationContext()
                        {
                            OperationMode = OperationMode.Online
                        }, itemsToRead, delegate(IAsyncResult response)
                            {
                                // The read callback does all the work for the group. On a null
                                // result it marks the upload failed and returns without writing
                                // anything.
                                var reads = _OnlineDataSource?.EndRead(response);

                                if (reads == null)
                                {
                                    _Log.Error(@"ServerDevice::ProcessUpload:Read Failed. Return response is null or invalid", LogType.Application);
                                    uploadResult = false;
                                    return;
                                }

                                // One bad item fails the whole group. The labels of all bad items
                                // go to errorCallback, uploadResult becomes false and nothing from
                                // this group is written offline, but later groups are still
                                // processed.
                                var failedReadItem = reads.Find(R => R.IsStatusBad());

                                if (failedReadItem != null)
                                {
                                    StringBuilder errorMessage = new StringBuilder("Read failed for the below Item(s)." + Environment.NewLine);

                                    foreach (var readResult in reads.FindAll(R => R.IsStatusBad()))
                                    {
                                        VariableDefinition variableDef = _FDADeviceConfiguration.GetVariableDefinition(readResult.Name);
                                        if (variableDef == null)
                                            continue;

                                        errorMessage.AppendLine(_ResourceProvider.GetString(variableDef.Label));
                                    }

                                    errorCallback(errorMessage.ToString());

                                    uploadResult = false;
                                }
                                else
                                {
                                    DpiList<WriteSpecifier> itemsToWrite = new DpiList<WriteSpecifier>();
                                    //update the local data source cache
                                    foreach (var readResult in reads)
                                    {
                                        // Null results and NullValue values are skipped, so only
                                        // real values are copied to the offline source.
                                        if (readResult == null || readResult.Value is uDPI.DataTypes.DataValues.NullValue)
                                            continue;

                                        WriteSpecifier writeSpecifier = new WriteSpecifier(readResult.Name, readResult.Value);
                                        itemsToWrite.Add(writeSpecifier);
                                    }

                                    // Offline write failures are logged with their labels but do
                                    // not change uploadResult, so the upload can still complete as
                                    // true.
                                    IAsyncResult iwr = _OfflineDataSource.BeginWrite(new OperationContext() { OperationMode = OperationMode.Offline }, itemsToWrite, delegate(IAsyncResult result)
                                    {
                                        var writes = _OfflineDataSource.EndWrite(result);

                                        if (writes == null)
                                        {
                                            return;
                                        }

                                        StringBuilder errorMessages = new StringBuilder("Write Offline failed for the below Item(s)." + Environment.NewLine);

                                        foreach (var writeResult in writes)
                                        {
                                            if (writeResult.IsStatusBad())
                                            {
                                                VariableDefinition variableDef = _FDADeviceConfiguration.GetVariableDefinition(writeResult.Name);
                                                if (variableDef == null)
                                                    continue;

                                                errorMessages.AppendLine( _ResourceProvider.GetString(variableDef.Label));
                                            }
                                        }

                                        if (writes.Find(W => W.IsStatusBad()) != null)
                                        {
                                            _Log.Error(string.Format(@"ServerDevice::ProcessUpload: {0}", errorMessages.ToString()), uDPI.Log.LogType.Application);
                                        }
                                    }, null);
                                    // Waiting here keeps the read callback from returning before
                                    // the offline write has finished.
                                    iwr.AsyncWaitHandle.WaitOne();
                                }

                                // itemsUploaded reaches the group count only during the last
                                // group, so that group's callback completes the operation. The
                                // IsCompleted guard stops a second completion by the code after
                                // the loop.
                                if (itemsUploaded >= uploadItemCount)
                                {
                                    if (!asyncOperation.IsCompleted)
                                    {
                                        asyncOperation.Complete(uploadResult);
                                    }
                                }
                            }, null);
                        // The loop blocks until the read finishes, then advances the counter that
                        // the callback compares with the group count.
                        ar.AsyncWaitHandle.WaitOne();
                        itemsUploaded++;
                    }
                    // Covers cases where no callback completed the operation, such as a null read
                    // result in the last group.
                    if (!asyncOperation.IsCompleted)
                    {
                        asyncOperation.Complete(uploadResult);
                    }
                }
                catch (DpiAsyncOperationCancelledException dce)
                {
                    // Cancellation is logged and handed to asyncOperation.HandleException; groups
                    // already written offline are not undone.
                    _Log.Exception(string.Format(@"ServerDevice::ProcessUpload:Exception occured during upload operation. Exception Message => {0}", dce.Message), dce, uDPI.Log.LogType.Application);
                    asyncOperation.HandleException(dce);
                }
            return uploadResult;
        }
        /// <summary>
        /// Does what ProcessUpload does in the other direction: each group is read offline and, if
        /// all items read well, written online with high priority. A group is skipped when one of
        /// its variables has an IncludeIf expression that does not match the current feature set.
        /// Failed online writes set the result to false and are reported through errorCallback.
        /// </summary>
        private bool ProcessDownload(List<List<string>> downloadItems, ProgressCallback progressCallback, AbortCallback abortCallback, ErrorCallback errorCallback, DpiAsyncOperation<bool> asyncOperation)
        {
            int itemsDownloaded = 0;
            bool downloadResult = true;
            int downloadItemCount = downloadItems.Count;


            if (downloadItems == null || downloadItems.Count <= 0)
            {
                abortCallback(new AbortMessage("No items to Download, data exchange impossible!!!"));
                _Log.Error(@"ServerDevice::ProcessDownload:Unable to start the download operation, failed to get the download items", LogType.Application);

                asyncOperation?.Complete(false);
                return true;
            }

            // As in upload, features and formatters are read online first; the IsFeatureSetMatch
            // calls below use the feature manager state read here.
            ReadFeatureManager();
            ReadFormatterManager();

            // Same progress scheme as upload: group n of N reports n*100/N truncated, so groups 1,
            // 2 and 3 of 3 report 33, 66 and 100.
            itemsDownloaded = 1;
            short percentComplete = 1;
                
                    try
                    {
                        foreach (var item in downloadItems)
                        {
                            /// Make sure each segment of code tests for cancellation at frequent enough intervals
                            /// to prevent the cancellation attempt to block for too much time
                            asyncOperation?.ThrowIfCancellationRequested();

                            StringBuilder downloadMessage = new StringBuilder();
                            downloadMessage.Append(@"Downloading ");
                            DpiList<ReadSpecifier> itemsToRead = new DpiList<ReadSpecifier>();
                            // Stays true unless an IncludeIf expression fails to match. The break
                            // then drops the whole group, and the names after it are not even
                            // looked up.
                            bool downloadRequired = true;
                            foreach (var downloadItemName in item)
                            {
                                if (string.IsNullOrEmpty(downloadItemName))
                                {
                                    _Log.Error(@"ServerDevice::ProcessDownload: uploadItemName doesn't contain item to Upload, uploadItemName Pointer is NULL", LogType.Application);
                                    continue;
                                }

                                VariableDefinition downloadItemDef = _FDADeviceConfiguration?.GetVariableDefinition(downloadItemName);

                                if (downloadItemDef == null)
                                {
                                    _Log.Error(@"ServerDevice::ProcessDownload: Failed to get VariableDefinition, downloadItemDef Pointer is NULL", LogType.Application);
                                    continue;
                                }

                                // Example: if the second of three names has an IncludeIf that does
                                // not match, the first label is already in the message and the
                                // loop stops. The group is still reported for progress but is
                                // never read or written.
                                if (!string.IsNullOrEmpty(downloadItemDef.IncludeIf))
                                {
                                    downloadRequired = IsFeatureSetMatch(downloadItemDef.IncludeIf);
                                    if (!downloadRequired)
                                        break;
                                }

                               // Here the labels are appended right after "Downloading " with no
                               // separator between them.
                               downloadMessage.Append(ResourceProvider?.GetString(downloadItemDef.Label));

                                itemsToRead.Add(new ReadSpecifier(downloadItemDef.Name));
                            }

                            var step = ((float)(itemsDownloaded) / downloadItemCount);
                            percentComplete = (short)(step * 100F);
                            var progressInfo = new ProgressInfo((int)percentComplete) { Message = downloadMessage.ToString() };
                            progressCallback(progressInfo);
                                    
                            // A skipped group still counts toward progress. When it is the last
                            // group, it completes the operation with the result so far.
                            if (!downloadRequired)
                            {

                                if (itemsDownloaded >= downloadItemCount)
                                {
                                    if (!asyncOperation.IsCompleted)
                                    {
                                        asyncOperation.Complete(downloadResult);
                                    }
                                }
                            }
                            else
                            {
                                /// Synchronous call to the BeginRead to operate in its own cluster
                                /// besides getting asynchronous caused performance issues.
                                var iar = _OfflineDataSource.BeginRead(new OperationContext() { OperationMode = OperationMode.Offline }, itemsToRead, delegate(IAsyncResult result)
                                    {
                                        // Nested like upload: the offline read callback writes
                                        // online and waits for that write, and the loop waits for
                                        // the read.
                                        var reads = _OfflineDataSource.EndRead(result);

                                        if (reads == null)
                                        {
                                            _Log.Error(@"ServerDevice::ProcessDownload:Read Failed. Return response is null or invalid", LogType.Application);
                                            downloadResult = false;
                                            return;
                                        }

                                        var failedReadItem = reads?.Find(R => R.IsStatusBad());

                                        // Any bad offline read fails the group. Its labels are
                                        // logged, downloadResult becomes false and errorCallback,
                                        // when set, gets the list; no online write happens for
                                        // this group.
                                        if (failedReadItem != null)
                                        {
                                            StringBuilder errorMessage = new StringBuilder("Read Offline failed for the below Items.");

                                            foreach (var readResult in reads.FindAll(R => R.IsStatusBad()))
                                            {
                                                VariableDefinition variableDef = _FDADeviceConfiguration?.GetVariableDefinition(readResult.Name);
                                                errorMessage.AppendLine(_ResourceProvider?.GetString(variableDef.Label));
                                            }

                                            _Log.Error(string.Format(@"ServerDevice::ProcessDownload: {0}", errorMessage.ToString()), LogType.Application);
                                            downloadResult = false;
                                            errorCallback?.Invoke(errorMessage.ToString());
                                        }
                                        else
                                        {
                                            DpiList<WriteSpecifier> itemsToWrite = new DpiList<WriteSpecifier>();
                                            //update the local data source cache
                                            foreach (var readResult in reads)
                                            {
                                                // Null results and NullValue values are not sent to
                                                // the device.
                                                if (readResult == null || readResult.Value is uDPI.DataTypes.DataValues.NullValue)
                                                    continue;

                                                WriteSpecifier writeSpecifier = new WriteSpecifier(readResult.Name, readResult.Value);
                                                itemsToWrite.Add(writeSpecifier);
                                            }

                                            // Online writes in a download are sent with high
                                            // priority.
                                            OperationContext ctx = new OperationContext() { Priority = Priorities.High, OperationMode = OperationMode.Online };
                                            /// Synchronous
                                            IAsyncResult ar = _OnlineDataSource?.BeginWrite(ctx, itemsToWrite, delegate(IAsyncResult result1)
                                            {
                                                var writes = _OnlineDataSource?.EndWrite(result1);

                                                // A null write result only clears downloadResult.
                                                // The early return skips the completion check, which
                                                // the code after the loop then covers.
                                                if (writes == null)
                                                {
                                                    downloadResult = false;
                                                    return;
                                                }

                                                // Bad write items are reported by label through
                                                // errorCallback and make the download false; nothing
                                                // is retried, and later groups continue.
                                                var failedWriteItem = writes?.Find(W => W.IsStatusBad());
                                                if (failedWriteItem != null)
                                                {
                                                    StringBuilder errorMessage = new StringBuilder();
                                                    errorMessage.AppendLine("Write Item Failed for the below Items.");
                                                    foreach (var writeResult in writes.FindAll(W => W.IsStatusBad()))
                                                    {
                                                        VariableDefinition variableDef = _FDADeviceConfiguration.GetVariableDefinition(writeResult.Name);
                                                        if (variableDef == null)
                                                            continue;
                                                        errorMessage.AppendLine(_ResourceProvider.GetString(variableDef?.Label));
                                                    }

                                                    downloadResult = false;
                                                    errorCallback?.Invoke(errorMessage.ToString());


                                                }

                                                // Completes from inside the callback on the last
                                                // group, guarded so the operation is not completed
                                                // twice.
                                                if (itemsDownloaded >= downloadItemCount)
                                                {
                                                    if (!asyncOperation.IsCompleted)
                                                    {
                                                        asyncOperation.Complete(downloadResult);
                                                    }
                                                }
                                            }, null);
                                            // Keeps the read callback from returning until the
                                            // online write has finished.
                                            ar.AsyncWaitHandle.WaitOne();
                                        }
                                    }, null);
                                iar.AsyncWaitHandle.WaitOne();
                            }
                            // Advanced only after both waits, so each callback compares the number
                            // of its own group.
                            itemsDownloaded++;
                        }
                        // Completes the operation when no callback did, for example after a null
                        // read or write result in the last group.
                        if (!asyncOperation.IsCompleted)
                        {
                            asyncOperation.Complete(downloadResult);
                        }
                    }
                    catch (DpiAsyncOperationCancelledException dce)
                    {
                        // Cancellation stops the loop between groups; groups already written
                        // online are not undone.
                        _Log.Exception(string.Format(@"ServerDevice::ProcessDownload:Exception occured during download operation. Exception Message => {0}", dce.Message), dce, uDPI.Log.LogType.Application);
                        asyncOperation.HandleException(dce);
                    }
            
            
            return downloadResult;
        }

        /// <summary>
        /// Subscribes all formatters in online mode and blocks until FormattersReadComplete sets
        /// the event; the wait has no timeout. The handler is removed before it is added, so
        /// repeated transfers never attach it twice. Without a formatter manager the method returns
        /// at once.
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

        /// <summary>
        /// Same pattern for features: subscribes all in online mode and blocks without a timeout
        /// until OnFeaturesReadComplete sets the event.
        /// </summary>
        private void ReadFeatureManager()
        {
            if (_FeatureManager != null)
            {
                _FeatureResetEvent = _FeatureResetEvent ?? new AutoResetEvent(false);
                _FeatureManager.FeaturesReadComplete -= OnFeaturesReadComplete;
                _FeatureManager.FeaturesReadComplete += OnFeaturesReadComplete;
                _FeatureManager.SubscribeAll(OperationMode.Online);
                _FeatureResetEvent.WaitOne();
            }
        }


        /// <summary>
        /// Releases the thread waiting in ReadFormatterManager; an AutoResetEvent lets one waiter
        /// through and then resets. The null check covers an event arriving after Dispose has
        /// cleared the field.
        /// </summary>
        private void OnFormattersReadComplete()
        {
            if (_FormatterResetEvent != null)
            {
                _FormatterResetEvent.Set();
            }
        }

        /// <summary>
        /// Releases the thread waiting in ReadFeatureManager, with the same null check for an event
        /// arriving after Dispose.
        /// </summary>
        private void OnFeaturesReadComplete()
        {
            if (_FeatureResetEvent != null)
            {
                _FeatureResetEvent.Set();
            }
        }

        /// <summary>
        /// Builds the offline source from the "offline" entry in the same way EnableCommunication
        /// builds the online one, but initializes it with string.Empty instead of the protocol
        /// configuration. Every failure is only logged, so a constructed device may have no offline
        /// source.
        /// </summary>
        void InitializeDataSource(ICommunicationChannel communicationChannel)
        {
            if (_DeviceDefinition == null || communicationChannel == null)
            {
                _Log.Error(@"ServerDevice::InitializeDataSource:Failed to initialize the offline dataSource, input arguments are invalid or null", LogType.Application);
                return;
            }
            //retrive the dataSource
            DataSources dataSources = _DeviceDefinition.DataSources;
            if (dataSources == null || dataSources.DataSource == null)
            {
                _Log.Error(@"ServerDevice::InitializeDataSource:Failed to initialize the offline dataSource, unable to retrive dataSources from device Registry", LogType.Application);
                return;
            }

            //get the offline datasource
            DataSourceType dataSourceType = dataSources.DataSource.Find(D => D.Name.ToLower().Equals("offline"));
            if (dataSourceType == null)
            {
                _Log.Error(@"ServerDevice::InitializeDataSource:Failed to initialize the offline dataSource, could not find the online dataSource definitions", LogType.Application);
                return;
            }

            //get the dynamic dataSource type
            Type type = _TypeLoader.LoadType(dataSourceType.Type);
            if (type == null)
            {
                _Log.Error(string.Format(@"ServerDevice::InitializeDataSource:Failed to initialize online datasource - {0}, failed to load DatasSource Type {1}", dataSourceType.Name, dataSourceType.Type), LogType.Application);
                return;
            }
            try
            {
                _OfflineDataSource = Activator.CreateInstance(type, communicationChannel, _DPIContainer, _Log) as uDPI.DataAccess.IDataSource;
            }
            catch (Exception e)
            {
                _Log.Exception(string.Format(@"ServerDevice::InitializeDataSource:Failed to create DataSource Type instance for the type {0}", type), e, LogType.Application);
                return;
            }
            _OfflineDataSource.Initialize(string.Empty);
        }

        #endregion

        #region IDisposable members
        /// <summary>
        /// Handlers are removed before the managers are disposed, and the events are closed before
        /// the data sources. Each member is set to null, so later calls such as
        /// DisableCommunication find nothing left to release; the base class disposes last.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {

                if(_FeatureManager != null)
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
            }
            base.Dispose(disposing);
        }
        #endregion
    }
}
