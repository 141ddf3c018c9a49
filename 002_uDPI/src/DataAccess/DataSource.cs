/*
 * Base for device data sources that serve reads and writes asynchronously and keep a cache of
 * parameter values. BeginRead and BeginWrite wrap the items with an async operation and enqueue
 * them under _RequestQueueLock. A worker thread started by Initialize takes one request at a time
 * and passes it to the subclass's Read or Write. Subclasses use ValidateCache, UpdateCacheValues
 * and the default-result helpers to answer from the cache and refill it. A 5-second timer marks
 * entries expired once their age reaches the configured expiry. UnInitialize or Dispose stops the
 * worker.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using uDPI.Core;
using uDPI.Util;
using uDPI.DataTypes;
using System.Threading;
using uDPI.Log;
using uDPI.DataTypes.DataValues;
using uDPI.Cache;
using uDPI.Common;
using uDPI.Delegates;
using System.Timers;

namespace uDPI.DataAccess
{
    public abstract class DataSource : IDataSource, IDisposable, ICacheManager
    {
        #region Declarations
        #region Protected Members
        /// <summary>
        /// The worker loop checks this flag on each pass. UnInitialize and Dispose set it to true,
        /// and Initialize resets it to false.
        /// </summary>
        protected bool _Isstopped = false;
        protected ILogger _Logger = null;
        protected IDPIContainer _Container = null;
        protected ITypeLoader _TypeLoader = null;
        protected IDPIPackage _Package = null;
        protected FDADeviceConfiguration _FDAConfiguration = null;
        /// <summary>
        /// Holds pending requests and is touched only under _RequestQueueLock. GetNextRequest
        /// decides which request runs next.
        /// </summary>
        protected PriorityQueue<DPIRequest> _RequestQueue = null;
        protected object _RequestQueueLock = null;
        protected string _ConfigFilePath;
        protected System.Timers.Timer _CacheExpiryTimer = null;
        /// <summary>
        /// One CacheParameter per variable name. Adds, timer snapshots and ClearCache take
        /// _CachedParametersLock.
        /// </summary>
        protected DpiList<CacheParameter> _CachedParametersMap = null;
        protected object _CachedParametersLock = new object();
        /// <summary>
        /// Backing delegate for DeviceConfigurtionChanged. The explicit accessors only combine and
        /// remove handlers on it.
        /// </summary>
        protected DeviceConfigurationChangeEventDelegate _OnDeviceConfigurtionChanged;
        public event DeviceConfigurationChangeEventDelegate DeviceConfigurtionChanged
        {
            add
            {
                _OnDeviceConfigurtionChanged += value;
            }
            remove
            {
                _OnDeviceConfigurtionChanged -= value;
            }
        }
        #endregion
        #endregion

        #region Constructor, Initialize and UnInitialize
        /// <summary>
        /// Only creates the queue, its lock and the empty cache; services are resolved later in
        /// Initialize.
        /// </summary>
        public DataSource(IDPIContainer container, ILogger logger)
        {
            this._Container = container;
            this._Logger = logger;
            _RequestQueue = new PriorityQueue<DPIRequest>();
            _RequestQueueLock = new object();
            _CachedParametersMap = new DpiList<CacheParameter>();
        }

        /// <summary>
        /// Resolves the type loader, package and device configuration from the container, clears
        /// the stop flag, then starts a new worker thread and a 5000 ms expiry timer. Calling it
        /// again starts another thread and another timer. This base always returns true.
        /// </summary>
        public virtual bool Initialize(string configFilePath)
        {
            _TypeLoader = _Container.Resolve<ITypeLoader>();
            _Package = _Container.Resolve<IDPIPackage>();
            _FDAConfiguration = _Container.Resolve<FDADeviceConfiguration>();
            _Isstopped = false;
            Thread readThread = new Thread(new ThreadStart(ProcessThread));
            // The Guid suffix keeps thread names distinct when several data sources run at once.
            readThread.Name = "RequestProcessThread:" + Guid.NewGuid().ToString();
            readThread.Start();
            _CacheExpiryTimer = new System.Timers.Timer(5000);
            _CacheExpiryTimer.Elapsed += OnTimerElapsed;
            _CacheExpiryTimer.Start();
            return true;
        }
        /// <summary>
        /// Sets the stop flag and disposes the timer. The worker ends after its current pass, while
        /// queued requests and cached values stay where they are.
        /// </summary>
        public bool UnInitialize()
        {
            _Isstopped = true;
            _CacheExpiryTimer?.Dispose();
            return true;
        }
        #endregion

        #region Protocol Abstract And Virtual Methods

        protected abstract void Read(DPIReadRequest readRequest);
        protected abstract void Write(DPIWriteRequest writeRequest);
        #endregion

        #region Public Method
        /// <summary>
        /// Returns at once with the operation as the IAsyncResult. The work happens later, when the
        /// worker thread dequeues the request and the subclass's Read completes the operation.
        /// </summary>
        public IAsyncResult BeginRead(OperationContext context, DpiList<ReadSpecifier> itemsToRead, AsyncCallback callback, object asyncState)
        {
            DpiAsyncOperation<DpiList<ReadResult>> operation = new DpiAsyncOperation<DpiList<ReadResult>>(callback, asyncState);
            DPIReadRequest request = new DPIReadRequest(itemsToRead, context, null, operation);
            if (request == null)
            {
                _Logger.Error("DataSource::BeginRead:Failed to read the request parameters, unable to prepare the readRequest.", LogType.Application);
                operation.HandleException(new InvalidOperationException("ReadRequest is null"));
                return operation;
            }
            lock (_RequestQueueLock)
            {
                _RequestQueue.Enqueue(request);
            }
            return operation;
        }

        /// <summary>
        /// Returns the operation's Result. Returns null when asyncResult is not a read operation of
        /// this type, such as one returned by BeginWrite.
        /// </summary>
        public DpiList<ReadResult> EndRead(IAsyncResult asyncResult)
        {
            DpiAsyncOperation<DpiList<ReadResult>> asyncOperation = asyncResult as DpiAsyncOperation<DpiList<ReadResult>>;
            if (asyncOperation == null)
            {
                return null;
            }
            return asyncOperation.Result;
        }

        public IAsyncResult BeginWrite(OperationContext context, DpiList<WriteSpecifier> itemsToWrite, AsyncCallback callback, object asyncState)
        {
            DpiAsyncOperation<DpiList<WriteResult>> operation = new DpiAsyncOperation<DpiList<WriteResult>>(callback, asyncState);
            DPIWriteRequest request = new DPIWriteRequest(itemsToWrite, context, null, operation);
            if (request == null)
            {
                _Logger.Error("DataSource::BeginWrite:Failed to read the request parameters, unable to prepare the Write Request.", LogType.Application);
                operation.HandleException(new InvalidOperationException("WriteRequest is null"));
                return operation;
            }

            lock (_RequestQueueLock)
            {
                _RequestQueue.Enqueue(request);
            }
            return operation;


        }

        public DpiList<WriteResult> EndWrite(IAsyncResult asyncResult)
        {
            DpiAsyncOperation<DpiList<WriteResult>> asyncOperation = asyncResult as DpiAsyncOperation<DpiList<WriteResult>>;
            if (asyncOperation == null)
            {
                return null;
            }
            return asyncOperation.Result;
        }

        /// <summary>
        /// Removes the matching pending request under the queue lock so the worker cannot start it,
        /// then cancels the operation. If the worker has already taken the request, only the
        /// operation's Cancel applies.
        /// </summary>
        public void Cancel(IAsyncResult asyncResult)
        {
            DpiAsyncOperation asyncOperation = asyncResult as DpiAsyncOperation;
            if (asyncOperation == null)
            {
                return;
            }
            lock (_RequestQueueLock)
            {
                List<DPIRequest> dpiRequestList = _RequestQueue.QueueItems.ToList();
                DPIRequest dpiRequest = dpiRequestList.Find(R => R.AsyncResult.Id.Equals(asyncOperation.Id));
                _RequestQueue?.QueueItems.Remove(dpiRequest);
            }
            asyncOperation.Cancel();
        }

        /// <summary>
        /// Returns an empty dictionary when there is no configuration or no upload list; otherwise
        /// the grouping comes from GroupVariablesByCommand.
        /// </summary>
        public Dictionary<string, List<string>> GetUploadItemsInChronologicalOrder()
        {
            Dictionary<string, List<string>> groupedVariables = new Dictionary<string, List<string>>();
            if (_FDAConfiguration == null)
            {
                _Logger.Error("DataSource::GetUploadItemsInChronologicalOrder. Unable to get upload parameters. FDAConfiguartion object is null", LogType.Application);
                return groupedVariables;
            }

            DpiList<ReadSpecifier> uploadItems = _FDAConfiguration?.GetUploadItems();
            if (uploadItems == null)
            {
                _Logger.Debug("DataSource::GetUploadItemsInChronologicalOrder:No upload parameters are defined", LogType.Application);
                return groupedVariables;
            }
            groupedVariables = GroupVariablesByCommand(uploadItems, Operations.Uploading);
            // An override of GroupVariablesByCommand may return null, and that null is passed back
            // to the caller as is.
            if (groupedVariables == null)
            {
                _Logger.Info("DataSource::GetUploadItemsInChronologicalOrder: Failed to group the Items to upload. Returning items without grouping.", LogType.Application);
            }
            return groupedVariables;
        }

        public Dictionary<string, List<string>> GetDownloadItemsInChronologicalOrder()
        {
            Dictionary<string, List<string>> groupedVariables = new Dictionary<string, List<string>>();
            if (_FDAConfiguration == null)
            {
                _Logger.Debug("DataSource::GetDownloadItemsInChronologicalOrder. Unable to get upload parameters. FDAConfiguartion object is null", LogType.Application);
                return groupedVariables;
            }

            // Unlike the upload path, an empty list also returns early here, without calling
            // GroupVariablesByCommand.
            DpiList<ReadSpecifier> downloadItems = _FDAConfiguration.GetDownloadItems();
            // If there are no download items are configured, return an empty list
            if (downloadItems == null || downloadItems.Count <= 0)
            {
                _Logger.Debug("DataSource::GetDownloadItemsInChronologicalOrder:No upload parameters are defined", LogType.Application);
                return groupedVariables;
            }
            groupedVariables = GroupVariablesByCommand(downloadItems, Operations.DownLoading);
            if (groupedVariables == null)
            {
                _Logger.Info("DataSource::GetDownloadItemsInChronologicalOrder: Failed to group the Items to download. Returning items without grouping.", LogType.Application);
            }
            return groupedVariables;
        }

        /// <summary>
        /// The base grouping is always an empty dictionary; subclasses supply the real grouping.
        /// </summary>
        public virtual Dictionary<string, List<string>> GroupVariablesByCommand(List<ReadSpecifier> itemCollection, Operations operation)
        {
            Dictionary<string, List<string>> groupedVariables = new Dictionary<string, List<string>>();
            return groupedVariables;
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Sleeping 1 ms per pass keeps an empty queue from spinning a core. The request is taken
        /// under the lock but executed outside it, so BeginRead, BeginWrite and Cancel are not
        /// blocked while device I/O runs.
        /// </summary>
        private void ProcessThread()
        {
            while (!_Isstopped)
            {
                Thread.Sleep(1);
                DPIRequest item = null;
                lock (_RequestQueueLock)
                {
                    item = _RequestQueue?.GetNextRequest();
                }
                // A request with no async operation is dropped, because there is nothing to report
                // its result to.
                if ((item == null) || (item.AsyncResult == null))
                {
                    continue;
                }
                ExecuteRequest(item);
            }
        }

        /// <summary>
        /// Any request that is not a DPIReadRequest goes to Write through an as-cast, so it arrives
        /// as null unless it is a DPIWriteRequest.
        /// </summary>
        protected virtual void ExecuteRequest(DPIRequest request)
        {
            if (request is DPIReadRequest)
            {
                Read(request as DPIReadRequest);
            }
            else
            {
                Write(request as DPIWriteRequest);
            }
        }

        /// <summary>
        /// Builds one result per specifier, in the same order, each stamped now with
        /// BadUnknownResponse. A subclass can then overwrite the entries it actually reads or fills
        /// from cache. Null input gives null.
        /// </summary>
        protected DpiList<ReadResult> GetDefaultReadResults(DpiList<ReadSpecifier> request)
        {
            if (request == null)
            {
                return null;
            }
            DpiList<ReadResult> readResults = new DpiList<ReadResult>();
            foreach (var item in request)
            {
                ReadResult readResult = new ReadResult()
                {
                    Name = item.Name,
                    SourceTimestamp = DateTime.Now,
                    ServerTimestamp = DateTime.Now,
                    StatusCode = StatusCode.BadUnknownResponse
                };
                readResults.Add(readResult);
            }
            return readResults;
        }

        /// <summary>
        /// Builds one BadUnknownResponse result with a null value per write specifier, ready for
        /// the subclass to overwrite. Null input gives null.
        /// </summary>
        protected DpiList<WriteResult> GetDefaultWriteResults(DpiList<WriteSpecifier> request)
        {
            if (request == null)
            {
                return null;
            }
            DpiList<WriteResult> writeResults = new DpiList<WriteResult>();
            foreach (var item in request)
            {
                WriteResult writeResult = new WriteResult(item.Name, StatusCode.BadUnknownResponse, null);
                writeResults.Add(writeResult);
            }
            return writeResults;
        }
        /// <summary>
        /// Runs on a timer thread every 5 s. It copies the cache under the lock and walks the copy,
        /// so concurrent additions do not disturb the loop. An Expiry of -1 means the entry never
        /// expires.
        /// </summary>
        protected void OnTimerElapsed(object sender, ElapsedEventArgs e)
        {
            DpiList<CacheParameter> cachedParameters = _CachedParametersMap;
            if (cachedParameters == null)
            {
                return;
            }
            List<CacheParameter> parameters;
            lock (_CachedParametersLock)
            {
                parameters = cachedParameters.ToList();
            }
            foreach (CacheParameter parameter in parameters)
            {
                if (parameter == null)
                {
                    continue;
                }

                VariableDefinition variableDefinition = _FDAConfiguration?.GetVariableDefinition(parameter.Name);
                if ((variableDefinition == null) || (variableDefinition.Expiry == -1))
                {
                    continue;
                }

                long timeStamp = DateTime.Now.Ticks;
                // Ticks are 100 ns units, and integer division truncates to whole seconds. For
                // example, an entry set 29.9 s ago counts as 29 s, so with Expiry 30 it is not
                // expired until the next tick at 34.9 s.
                long? elapsedTicks = timeStamp - parameter?.SourceTimeStamp.Ticks;
                long? elapsedSeconds = elapsedTicks / TimeSpan.TicksPerSecond;

                // The IsExpired test keeps an already expired entry from being expired again on
                // every tick.
                if ((elapsedSeconds >= variableDefinition.Expiry) && (parameter.IsExpired == false))
                {
                    parameter.Expire();
                }

            }
        }

        /// <summary>
        /// After a write, stores each written value for variables configured as cacheable, so later
        /// reads can be served from the cache. Unknown names are skipped.
        /// </summary>
        protected virtual void UpdateCacheValues(DpiList<WriteSpecifier> writeItems)
        {

            if (writeItems == null)
            {
                return;
            }
            foreach (WriteSpecifier writeItem in writeItems)
            {
                if (writeItem == null)
                {
                    continue;
                }
                VariableDefinition variableDefinition = _FDAConfiguration?.GetVariableDefinition(writeItem.Name);
                if ((variableDefinition == null) || (variableDefinition.IsCacheable == false))
                {
                    continue;
                }
                SetCacheParameter(writeItem.Name, writeItem.Value);
            }
        }

        /// <summary>
        /// Stores each read value for cacheable variables, which refreshes the entry and restarts
        /// its expiry age.
        /// </summary>
        protected virtual void UpdateCacheValues(DpiList<ReadResult> readResults)
        {
            if (readResults == null)
            {
                return;
            }
            foreach (ReadResult readResult in readResults)
            {
                if (readResult == null)
                {
                    continue;
                }
                VariableDefinition variableDefinition = _FDAConfiguration?.GetVariableDefinition(readResult.Name);
                if ((variableDefinition == null) || (variableDefinition.IsCacheable == false))
                {
                    continue;
                }
                SetCacheParameter(readResult.Name, readResult.Value);
            }
        }

        /// <summary>
        /// Splits the requested items into those that need the device. Local-source variables get
        /// their configured value, parsed by data type, stored in the cache and are not returned.
        /// Remote variables with a live cache entry get that value written into the matching
        /// readResults entry, marked Good. Remote variables with a missing or expired entry are
        /// returned for a device read. Items with no definition are dropped. For example, with A
        /// local, B fresh and C expired, the call returns [C] and B's result becomes Good.
        /// readResults must not be null when a fresh entry is found.
        /// </summary>
        protected DpiList<ReadSpecifier> ValidateCache(DpiList<ReadSpecifier> readSpecifiers, ref DpiList<ReadResult> readResults)
        {
            if (readSpecifiers == null)
            {
                _Logger.Error("DataSource::ValidateCache:Failed to validate the cache items, input argument is invalid.", LogType.Application);
                return null;
            }
            DpiList<ReadSpecifier> updatedList = new DpiList<ReadSpecifier>();
            foreach (ReadSpecifier item in readSpecifiers)
            {
                if (item == null)
                {
                    continue;
                }
                VariableDefinition variableDefinition = _FDAConfiguration?.GetVariableDefinition(item.Name);
                if (variableDefinition == null)
                {
                    continue;
                }
                // ToLower makes the match case-insensitive, so "Local" and "LOCAL" also count as
                // local.
                if (variableDefinition.Source.ToLower().Equals("local"))
                {
                    DataValue dataValue = DataValue.GetDataValue(DPIUtility.GetDataType(variableDefinition.DataType), variableDefinition.Value);
                    if (dataValue == null)
                    {
                        continue;
                    }
                    bool isUpdated = SetCacheParameter(variableDefinition.Name, dataValue);
                    if (isUpdated == false)
                    {
                        continue;
                    }
                }
                else
                {
                    CacheParameter cacheParameter = GetCacheParameter(item.Name);
                    if ((cacheParameter == null) || (cacheParameter.IsExpired))
                    {
                        // Contains keeps the same specifier from being queued for the device
                        // twice.
                        if (updatedList.Contains(item) == false)
                        {
                            updatedList.Add(item);
                        }
                        continue;
                    }
                    // Matches by name on the first result only. If no result has that name, the
                    // cached value is simply not reported.
                    ReadResult readResult = readResults.Where(R => R.Name.Equals(item.Name)).FirstOrDefault();
                    if (readResult != null)
                    {
                        readResult.Value = cacheParameter.Value;
                        readResult.StatusCode = StatusCode.Good;
                    }
                }

            }
            return updatedList;
        }
        /// <summary>
        /// Linear search by exact name, returning the live cache entry so that Expire and SetValue
        /// calls act on the cache itself. A miss is logged as an error and returns null, which
        /// ValidateCache treats as needing a device read.
        /// </summary>
        public CacheParameter GetCacheParameter(string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                _Logger.Error("DataSource::GetValue:Failed to set value for the parameter, Invalid arguments", LogType.Application);
                return null;
            }
            if (_CachedParametersMap == null)
            {
                _Logger.Error("DataSource::GetValue:Failed to get the parameter " + name + ", CachedParameters is not initiated", LogType.Application);
                return null;
            }
            CacheParameter parameter = _CachedParametersMap.Find(C => C.Name.Equals(name));
            if (parameter == null)
            {
                _Logger.Error("DataSource::GetValue:Failed to get the parameter " + name + ", CachedParameters is not initiated", LogType.Application);
                return null;
            }
            return parameter;

        }
        /// <summary>
        /// Adds a new entry when the name is not cached, otherwise updates the existing one through
        /// SetValue. For example, the first call for "X" appends an entry and a second call updates
        /// that entry in place. Returns false only once Dispose has set the map to null.
        /// </summary>
        public bool SetCacheParameter(string name, DataValue value)
        {
            if (_CachedParametersMap == null)
            {
                _Logger.Error("DataSource::SetValue:Failed to set value for the parameter " + name + ", CachedParameters is not initiated", LogType.Application);
                return false;
            }
            CacheParameter parameter = _CachedParametersMap.Find(C => C.Name.Equals(name));
            if (parameter == null)
            {
                parameter = new CacheParameter(name, value);
                lock (_CachedParametersLock)
                {
                    _CachedParametersMap.Add(parameter);
                }
                return true;
            }
            parameter.SetValue(value);
            return true;
        }
        /// <summary>
        /// Entries are not removed; each is marked expired, so the next ValidateCache sends them
        /// all to the device.
        /// </summary>
        public void ClearCache()
        {
            if (_CachedParametersMap == null)
            {
                _Logger.Error("DataSource::ClearCache:Failed to clear the cached parameter" + ", CachedParameters is not initiated", LogType.Application);
                return;
            }
            lock (_CachedParametersLock)
            {
                _CachedParametersMap.ForEach(C => C.Expire());
            }
        }
        /// <summary>
        /// Expires only the named entries. Empty names and names not in the cache are skipped.
        /// </summary>
        public void ClearCache(List<string> parameters)
        {
            if (_CachedParametersMap == null)
            {
                _Logger.Error("DataSource::ClearCache:Failed to clear the cached parameter" + ", CachedParameters is not initiated", LogType.Application);
                return;
            }
            foreach (string parameter in parameters)
            {
                if (string.IsNullOrEmpty(parameter))
                {
                    continue;
                }
                CacheParameter cacheParameter;
                lock (_CachedParametersLock)
                {
                    cacheParameter = _CachedParametersMap.Where(C => C.Name == parameter).FirstOrDefault();
                }
                if (cacheParameter == null)
                {
                    continue;
                }
                cacheParameter.Expire();
            }
        }
        #endregion

        #region IDispose members
        public void Dispose()
        {
            Dispose(true);
        }

        /// <summary>
        /// An empty hook in the base; subclasses may override it.
        /// </summary>
        protected virtual void SendChangeCounterRequest()
        {

        }

        /// <summary>
        /// Stops the worker, detaches and disposes the timer, and empties and drops the cache
        /// before releasing service references. After this, SetCacheParameter returns false and
        /// GetCacheParameter returns null.
        /// </summary>
        protected virtual void Dispose(bool isDisposable)
        {
            if (isDisposable)
            {
                _Isstopped = true;
                if (_CacheExpiryTimer != null)
                {
                    _CacheExpiryTimer.Elapsed -= OnTimerElapsed;
                    _CacheExpiryTimer.Dispose();
                    _CacheExpiryTimer = null;
                }
                if (_CachedParametersMap != null)
                {
                    _CachedParametersMap?.Clear();
                    _CachedParametersMap = null;
                }
                _TypeLoader = null;
                _Package = null;
                _FDAConfiguration = null; //Shared object, don't dispose it
                _Container = null;
            }
        }
        #endregion
    }
}
