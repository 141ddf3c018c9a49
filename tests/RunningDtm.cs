/*
 * Builds the shared test fixture. RunningDtm starts the server device over an offline channel,
 * optionally connects it to the SD3Device, and offers helpers to read offline and device values,
 * build read lists and wait on async results. GatedDataSet wraps an OfflineDataSet so a test can
 * hold a read open and see which reads reach the channel.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using DeviceSD3.BL;
using Frame;
using uDPI.Common;
using uDPI.Communication;
using uDPI.DataTypes;
using uDPI.DataTypes.Communication;
using uDPI.DataTypes.DataValues;
using uDPI.Device;
using Xunit;

namespace DeviceSD3.Tests
{
    /// <summary>
    /// A started SD-3 server device with the frame's offline data set and the SD-3 device stand-in.
    /// </summary>
    public sealed class RunningDtm : IDisposable
    {
        /// <summary>
        /// The folder holding the SD3Dtm assembly, which serves as the package location for
        /// configuration and registry files.
        /// </summary>
        public static readonly string PackageFolder = Path.GetDirectoryName(typeof(SD3Dtm).Assembly.Location);
        public static readonly uDPI.Log.ILogger Log = new uDPI.Log.Logger("Tests", PackageFolder);

        public readonly OfflineDataSet DataSet = new OfflineDataSet();
        public readonly SD3Device Sd3 = new SD3Device();
        public readonly IServerDevice Device;

        public RunningDtm(IOfflineCommunicationChannel channel = null, bool online = true)
        {
            // With no channel given the device uses DataSet. When a channel is passed, DataSet
            // goes unused and Offline still reads from it, not from that channel.
            Device = SD3Dtm.StartServerDevice(Constants.ENGLISH, channel ?? DataSet);
            Assert.NotNull(Device);
            // When online is false the device is left unconnected; otherwise EnableCommunication
            // must succeed.
            Assert.True(!online || Device.EnableCommunication(Sd3));
        }

        public DataValue Offline(string name)
        {
            return DataSet.Values[name];
        }

        public object Online(string name)
        {
            return Sd3.Parameters[name].Value;
        }

        /// <summary>
        /// One read specifier per name, in the order given.
        /// </summary>
        public static DpiList<ReadSpecifier> Items(params string[] names)
        {
            DpiList<ReadSpecifier> items = new DpiList<ReadSpecifier>();
            items.AddRange(names.Select(N => new ReadSpecifier(N)));
            return items;
        }

        public static bool Wait(IAsyncResult asyncResult)
        {
            // Returns false after 20 seconds instead of throwing, so callers assert on the result.
            return asyncResult.AsyncWaitHandle.WaitOne(20000);
        }

        public void Dispose()
        {
            Device.Dispose();
        }
    }

    /// <summary>
    /// An offline data set whose reads wait at a gate, so that requests queue up behind them.
    /// </summary>
    public sealed class GatedDataSet : IOfflineCommunicationChannel
    {
        public readonly OfflineDataSet Inner = new OfflineDataSet();
        public readonly ManualResetEvent Gate = new ManualResetEvent(false);
        public readonly ManualResetEvent Reading = new ManualResetEvent(false);
        public readonly System.Collections.Generic.List<string> Reads = new System.Collections.Generic.List<string>();

        /// <summary>
        /// Records the name and sets Reading before blocking, so a test can wait for the read to
        /// start. The calling thread then blocks here for up to 20 seconds until Gate opens, and
        /// only then hands the read to Inner.
        /// </summary>
        public IAsyncResult BeginRead(ReadSpecifier readRequest, AsyncCallback asyncCallback, object asyncState)
        {
            Reads.Add(readRequest.Name);
            Reading.Set();
            Gate.WaitOne(20000);
            return Inner.BeginRead(readRequest, asyncCallback, asyncState);
        }

        public ReadResult EndRead(IAsyncResult asyncResult) { return Inner.EndRead(asyncResult); }
        public IAsyncResult BeginWrite(WriteSpecifier writeRequest, AsyncCallback asyncCallback, object asyncState) { return Inner.BeginWrite(writeRequest, asyncCallback, asyncState); }
        public WriteResult EndWrite(IAsyncResult asyncResult) { return Inner.EndWrite(asyncResult); }
        public IAsyncResult BeginEnableCommunication(ConnectRequest connectRequest, AsyncCallback asyncCallback, object asyncState) { return Inner.BeginEnableCommunication(connectRequest, asyncCallback, asyncState); }
        public ConnectResponse EndEnableCommunication(IAsyncResult asyncResult) { return Inner.EndEnableCommunication(asyncResult); }
        public IAsyncResult BeginDisableCommunication(DisconnectRequest disconnectRequest, AsyncCallback asyncCallback, object asyncState) { return Inner.BeginDisableCommunication(disconnectRequest, asyncCallback, asyncState); }
        public DisconnectResponse EndDisableCommunication(IAsyncResult asyncResult) { return Inner.EndDisableCommunication(asyncResult); }
        /// <summary>
        /// Opening the gate releases any read still blocked when the device is torn down.
        /// </summary>
        public void Dispose() { Gate.Set(); }
    }
}
