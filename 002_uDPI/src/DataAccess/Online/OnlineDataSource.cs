/*
 * Turns read and write requests into device command transactions on the online channel. Initialize
 * must succeed first: GroupByCommand needs the protocol configuration it loads, and Transact needs
 * the channel it enables. Read and Write both start from default results, group item names by the
 * command that carries them, send one transaction per command, and mark Good only the items the
 * device answers. Read also goes through the cache first and stores the good values afterwards.
 * Dispose disables the channel and drops the configuration.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using uDPI.Communication;
using uDPI.Configuration;
using uDPI.Core;
using uDPI.DataTypes;
using uDPI.DataTypes.Communication;
using uDPI.Log;
using uDPI.Util;

namespace uDPI.DataAccess.Online
{
    /// <summary>
    /// Reads and writes the device through the online communication channel. The protocol
    /// configuration (its commandSection) says which items each device command carries; a read or
    /// write sends one transaction per command and completes the request with one result per item.
    /// Items of cacheable variables are served from the cache while it holds them.
    /// </summary>
    public class OnlineDataSource : DataSource
    {
        /// <summary>
        /// Each child of this section is a command; an item belongs to the first child that
        /// contains an element of its name.
        /// </summary>
        private const string COMMAND_SECTION = "commandSection";

        private IOnlineCommunicationChannel _CommunicationChannel = null;
        private Configuration.Configuration _ProtocolConfiguration = null;

        public OnlineDataSource(IOnlineCommunicationChannel communicationChannel, IDPIContainer container, ILogger log)
            : base(container, log)
        {
            _CommunicationChannel = communicationChannel;
        }

        /// <summary>
        /// Loads the protocol configuration and enables communication on the channel.
        /// </summary>
        public override bool Initialize(string configFilePath)
        {
            if (!base.Initialize(configFilePath))
            {
                return false;
            }
            // _TypeLoader and _Logger come from the base class, so base.Initialize has to run
            // before this.
            _ProtocolConfiguration = new Configuration.Configuration(_TypeLoader, _Logger);
            if (!_ProtocolConfiguration.Load(configFilePath))
            {
                _Logger.Error(string.Format("OnlineDataSource::Initialize: Failed to load the protocol configuration {0}", configFilePath), LogType.Application);
                return false;
            }
            // Begin and End are called back to back, so Initialize blocks until the channel
            // answers; a null answer counts as failure.
            IAsyncResult asyncResult = _CommunicationChannel.BeginEnableCommunication(new ConnectRequest(), null, null);
            return _CommunicationChannel.EndEnableCommunication(asyncResult) != null;
        }

        /// <summary>
        /// Groups the item names by the command that carries them, commands in the order their
        /// first item is given. An item no command carries is left out.
        /// </summary>
        public override Dictionary<string, List<string>> GroupVariablesByCommand(List<ReadSpecifier> itemCollection, Operations operation)
        {
            // The operation is ignored: reads and writes group their items the same way.
            return GroupByCommand(itemCollection.Select(I => I.Name));
        }

        protected override void Read(DPIReadRequest readRequest)
        {
            DpiList<ReadResult> readResults = GetDefaultReadResults(readRequest.ReadSpecifiers);
            // ValidateCache gets the results by ref and hands back the items still to fetch from
            // the device; when it gives null, no transaction is sent and the request completes
            // with the results as they stand.
            DpiList<ReadSpecifier> itemsToRead = ValidateCache(readRequest.ReadSpecifiers, ref readResults);
            if (itemsToRead != null)
            {
                foreach (KeyValuePair<string, List<string>> command in GroupByCommand(itemsToRead.Select(I => I.Name)))
                {
                    // Parameters go out with null values, which asks the device to read them; an
                    // item the device leaves out of its answer keeps its default result.
                    foreach (Parameter parameter in Transact(command.Key, command.Value.Select(N => new Parameter(N, null))))
                    {
                        // Find takes the first result of that name, so a name asked for twice has
                        // only one result filled in.
                        ReadResult readResult = readResults.Find(R => R.Name == parameter.Name);
                        if (readResult != null)
                        {
                            readResult.Value = parameter.Value;
                            readResult.StatusCode = StatusCode.Good;
                        }
                    }
                }
                // Only results with status Good are passed to the cache, so a failed item's
                // default value never reaches it.
                DpiList<ReadResult> goodResults = new DpiList<ReadResult>();
                goodResults.AddRange(readResults.Where(R => !R.IsStatusBad()));
                UpdateCacheValues(goodResults);
            }
            (readRequest.AsyncResult as DpiAsyncOperation<DpiList<ReadResult>>).Complete(readResults);
        }

        protected override void Write(DPIWriteRequest writeRequest)
        {
            DpiList<WriteResult> writeResults = GetDefaultWriteResults(writeRequest.WriteSpecifiers);
            if (writeResults != null)
            {
                DpiList<WriteSpecifier> written = new DpiList<WriteSpecifier>();
                foreach (KeyValuePair<string, List<string>> command in GroupByCommand(writeRequest.WriteSpecifiers.Select(W => W.Name)))
                {
                    // This query is deferred and runs again at each use. Example: if command C1
                    // carries A and B, it yields the specifiers named A and B in request order,
                    // both for the transaction and for each echoed parameter below.
                    IEnumerable<WriteSpecifier> items = writeRequest.WriteSpecifiers.Where(W => command.Value.Contains(W.Name));
                    foreach (Parameter parameter in Transact(command.Key, items.Select(W => new Parameter(W.Name, W.Value))))
                    {
                        // FindAll marks every result of the echoed name Good, and written collects
                        // only the specifiers the device confirmed, so the cache takes just
                        // confirmed values.
                        writeResults.FindAll(R => R.Name == parameter.Name).ForEach(R => R.StatusCode = StatusCode.Good);
                        written.AddRange(items.Where(W => W.Name == parameter.Name));
                    }
                }
                UpdateCacheValues(written);
            }
            (writeRequest.AsyncResult as DpiAsyncOperation<DpiList<WriteResult>>).Complete(writeResults);
        }

        /// <summary>
        /// Disables communication on the channel; the channel itself belongs to the frame.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // The channel is disabled synchronously before its reference is dropped; a second
            // Dispose finds it null and skips this branch.
            if (disposing && _CommunicationChannel != null)
            {
                _CommunicationChannel.EndDisableCommunication(_CommunicationChannel.BeginDisableCommunication(new DisconnectRequest(), null, null));
                _CommunicationChannel = null;
                if (_ProtocolConfiguration != null)
                {
                    _ProtocolConfiguration.Dispose();
                    _ProtocolConfiguration = null;
                }
            }
            // The base class is disposed last, after the channel and the configuration.
            base.Dispose(disposing);
        }

        private Dictionary<string, List<string>> GroupByCommand(IEnumerable<string> itemNames)
        {
            Dictionary<string, List<string>> groupedVariables = new Dictionary<string, List<string>>();
            // With no configuration, because Initialize never ran or failed, this behaves like a
            // missing section: it logs and returns an empty grouping, so no transaction is sent.
            Section commandSection = _ProtocolConfiguration == null ? null : _ProtocolConfiguration.GetSection(COMMAND_SECTION);
            if (commandSection == null)
            {
                _Logger.Error("OnlineDataSource::GroupByCommand: The protocol configuration has no command section", LogType.Application);
                return groupedVariables;
            }
            foreach (string itemName in itemNames)
            {
                // Example: with items A, X, B, where C1 contains A and B and C2 contains X, the
                // result is C1 → [A, B] and C2 → [X]. An item listed under two commands always
                // goes with the earlier one.
                IConfigurationElement command = commandSection.Children.FirstOrDefault(C => C.ContainsElement(itemName));
                if (command == null)
                {
                    _Logger.Error(string.Format("OnlineDataSource::GroupByCommand: No command carries the item {0}", itemName), LogType.Application);
                    continue;
                }
                if (!groupedVariables.ContainsKey(command.Name))
                {
                    groupedVariables.Add(command.Name, new List<string>());
                }
                groupedVariables[command.Name].Add(itemName);
            }
            return groupedVariables;
        }

        /// <summary>
        /// Sends one command and gives the parameters of the device's answer; none when the
        /// transaction fails.
        /// </summary>
        private DpiList<Parameter> Transact(string command, IEnumerable<Parameter> parameters)
        {
            // Each transaction gets a new Guid as its Id.
            CommandTransactionRequest request = new CommandTransactionRequest() { Id = Guid.NewGuid().ToString(), Command = command, Parameters = new DpiList<Parameter>() };
            request.Parameters.AddRange(parameters);
            CommandTransactionResponse response = null;
            try
            {
                // A channel exception is logged and treated as no response, so one failed command
                // does not stop the remaining commands.
                response = _CommunicationChannel.EndTransaction(_CommunicationChannel.BeginTransaction(request, null, null)) as CommandTransactionResponse;
            }
            catch (Exception e)
            {
                _Logger.Exception(string.Format("OnlineDataSource::Transact: Command {0} failed", command), e, LogType.Application);
            }
            // A missing response, one of another type (the as cast gives null), one without
            // parameters, or one reporting any error other than noError all give an empty list, so
            // callers update no result.
            if (response == null || response.Parameters == null || (response.ErrorInformation != null && response.ErrorInformation.Error != uDTM.Common.Core.CommunicationErrors.noError))
            {
                _Logger.Error(string.Format("OnlineDataSource::Transact: No valid response to the command {0}", command), LogType.Application);
                return new DpiList<Parameter>();
            }
            return response.Parameters;
        }
    }
}
