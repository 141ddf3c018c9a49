/*
 * Stand-in for the frame application's offline data set (IOfflineCommunicationChannel), which
 * this machine lacks: it keeps one value per parameter in memory. Reading a parameter it doesn't
 * hold gives a bad status.
 */
using System;
using System.Collections.Generic;
using uDPI.Communication;
using uDPI.DataTypes;
using uDPI.DataTypes.Communication;
using uDPI.DataTypes.DataValues;
using uDPI.Util;

namespace Frame
{
    public class OfflineDataSet : IOfflineCommunicationChannel
    {
        public Dictionary<string, DataValue> Values { get; } = new Dictionary<string, DataValue>();

        public IAsyncResult BeginRead(ReadSpecifier readRequest, AsyncCallback asyncCallback, object asyncState)
        {
            DataValue value;
            ReadResult result = new ReadResult() { Name = readRequest.Name, SourceTimestamp = DateTime.Now, ServerTimestamp = DateTime.Now };
            lock (Values)
            {
                result.StatusCode = Values.TryGetValue(readRequest.Name, out value) ? StatusCode.Good : StatusCode.BadUnknownResponse;
            }
            result.Value = value;
            return Completed(result, asyncCallback, asyncState);
        }

        public ReadResult EndRead(IAsyncResult asyncResult)
        {
            return ((DpiAsyncOperation<ReadResult>)asyncResult).Result;
        }

        public IAsyncResult BeginWrite(WriteSpecifier writeRequest, AsyncCallback asyncCallback, object asyncState)
        {
            lock (Values)
            {
                Values[writeRequest.Name] = writeRequest.Value;
            }
            return Completed(new WriteResult(writeRequest.Name, StatusCode.Good, null), asyncCallback, asyncState);
        }

        public WriteResult EndWrite(IAsyncResult asyncResult)
        {
            return ((DpiAsyncOperation<WriteResult>)asyncResult).Result;
        }

        public IAsyncResult BeginEnableCommunication(ConnectRequest connectRequest, AsyncCallback asyncCallback, object asyncState)
        {
            return Completed(new ConnectResponse(), asyncCallback, asyncState);
        }

        public ConnectResponse EndEnableCommunication(IAsyncResult asyncResult)
        {
            return ((DpiAsyncOperation<ConnectResponse>)asyncResult).Result;
        }

        public IAsyncResult BeginDisableCommunication(DisconnectRequest disconnectRequest, AsyncCallback asyncCallback, object asyncState)
        {
            return Completed(new DisconnectResponse(), asyncCallback, asyncState);
        }

        public DisconnectResponse EndDisableCommunication(IAsyncResult asyncResult)
        {
            return ((DpiAsyncOperation<DisconnectResponse>)asyncResult).Result;
        }

        public void Dispose()
        {
        }

        internal static IAsyncResult Completed<T>(T result, AsyncCallback asyncCallback, object asyncState)
        {
            DpiAsyncOperation<T> operation = new DpiAsyncOperation<T>(asyncCallback, asyncState);
            operation.Complete(result);
            return operation;
        }
    }
}
