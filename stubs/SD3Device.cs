/*
 * Stand-in for the SD-3 device on the online channel (IOnlineCommunicationChannel), which this
 * machine lacks. It answers each command from its own parameter table: a parameter sent with a
 * value is written to the table, one without is read; a parameter it doesn't have is left out of
 * the answer, which gives it a bad status. Enabling and disabling communication complete at once.
 */
using System;
using System.Collections.Generic;
using uDPI.Communication;
using uDPI.DataTypes;
using uDPI.DataTypes.Communication;
using uDPI.DataTypes.DataValues;
using uDPI.Util;
using uDTM.Common.DataContracts;

namespace Frame
{
    public class SD3Device : IOnlineCommunicationChannel
    {
        public Dictionary<string, DataValue> Parameters { get; } = new Dictionary<string, DataValue>()
        {
            { "DeviceTypeCode", new DataValue(DataType.UnsignedInt, 58497UL) },
            { "Model", new DataValue(DataType.String, "SD-3") },
            { "Tag", new DataValue(DataType.String, "LINE-4 SWITCH") },
            { "SwitchPoint", new DataValue(DataType.Float, 12.25f) },
            { "Hysteresis", new DataValue(DataType.Float, 0.75f) },
            { "SwitchDelay", new DataValue(DataType.UnsignedInt, 250UL) },
            { "OutputInverted", new DataValue(DataType.Bool, true) },
            { "DisplayPrecision", new DataValue(DataType.UnsignedInt, 2UL) }
        };

        public bool CommunicationEnabled { get; private set; }

        public IAsyncResult BeginTransaction(TransactionRequest transactionRequest, AsyncCallback asyncCallback, object asyncState)
        {
            CommandTransactionRequest request = (CommandTransactionRequest)transactionRequest;
            CommandTransactionResponse response = new CommandTransactionResponse() { Id = request.Id, Command = request.Command, Parameters = new DpiList<Parameter>() };
            lock (Parameters)
            {
                foreach (Parameter parameter in request.Parameters)
                {
                    if (!Parameters.ContainsKey(parameter.Name))
                    {
                        continue;
                    }
                    if (parameter.Value != null)
                    {
                        Parameters[parameter.Name] = parameter.Value;
                    }
                    response.Parameters.Add(new Parameter(parameter.Name, Parameters[parameter.Name]));
                }
            }
            return OfflineDataSet.Completed<TransactionResponse>(response, asyncCallback, asyncState);
        }

        public TransactionResponse EndTransaction(IAsyncResult asyncResult)
        {
            return ((DpiAsyncOperation<TransactionResponse>)asyncResult).Result;
        }

        public void CancelTransaction(IAsyncResult asyncResult)
        {
            ((DpiAsyncOperation)asyncResult).Cancel();
        }

        public IAsyncResult BeginEnableCommunication(ConnectRequest connectRequest, AsyncCallback asyncCallback, object asyncState)
        {
            CommunicationEnabled = true;
            return OfflineDataSet.Completed(new ConnectResponse(), asyncCallback, asyncState);
        }

        public ConnectResponse EndEnableCommunication(IAsyncResult asyncResult)
        {
            return ((DpiAsyncOperation<ConnectResponse>)asyncResult).Result;
        }

        public IAsyncResult BeginDisableCommunication(DisconnectRequest disconnectRequest, AsyncCallback asyncCallback, object asyncState)
        {
            CommunicationEnabled = false;
            return OfflineDataSet.Completed(new DisconnectResponse(), asyncCallback, asyncState);
        }

        public DisconnectResponse EndDisableCommunication(IAsyncResult asyncResult)
        {
            return ((DpiAsyncOperation<DisconnectResponse>)asyncResult).Result;
        }

        public void Dispose()
        {
        }
    }
}
