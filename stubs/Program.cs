/*
 * A short frame program that does the frame application's part, which this machine lacks: it
 * creates the stand-ins, starts the SD-3 DTM, reads and writes offline, enables communication,
 * reads and writes online, uploads, downloads, and prints what came back.
 */
using System;
using System.Linq;
using DeviceSD3.BL;
using uDPI.Common;
using uDPI.DataTypes;
using uDPI.DataTypes.DataValues;
using uDPI.Device;
using DataType = uDPI.DataTypes.DataType;

namespace Frame
{
    public static class Program
    {
        private static readonly string[] Parameters = { "DeviceTypeCode", "Model", "Tag", "SwitchPoint", "Hysteresis", "SwitchDelay", "OutputInverted", "DisplayPrecision" };

        public static int Main()
        {
            OfflineDataSet dataSet = new OfflineDataSet();
            SD3Device sd3 = new SD3Device();
            IServerDevice device = SD3Dtm.StartServerDevice((uint)Constants.ENGLISH, dataSet);
            if (device == null)
            {
                Console.Error.WriteLine("The SD-3 DTM did not start.");
                return 1;
            }

            Print("Offline read", Read(device, OperationMode.Offline, Parameters));
            Print("Offline write", Write(device, OperationMode.Offline, new WriteSpecifier("Tag", new DataValue(DataType.String, "BENCH-7"))));
            Print("Offline read", Read(device, OperationMode.Offline, "Tag"));

            Console.WriteLine("Enable communication: {0}", device.EnableCommunication(sd3));
            Print("Online read", Read(device, OperationMode.Online, Parameters));
            Print("Online write", Write(device, OperationMode.Online, new WriteSpecifier("SwitchPoint", new DataValue(DataType.Float, 14.5f))));
            Print("Online read", Read(device, OperationMode.Online, "SwitchPoint", "Unknown"));

            IAsyncResult upload = device.BeginUpload(Guid.NewGuid(), P => Console.WriteLine("  progress {0}%", P.PercentComplete), A => Console.WriteLine("  abort: {0}", A.Details), E => Console.WriteLine("  error: {0}", E), null, null);
            upload.AsyncWaitHandle.WaitOne();
            Console.WriteLine("Upload: {0}", device.EndUpload(upload));
            DpiList<ReadResult> uploaded = Read(device, OperationMode.Offline, Parameters);
            Print("Offline read", uploaded);
            Console.WriteLine("SD-3 feature enabled: {0}", device.IsFeatureEnabled("SD3"));
            Console.WriteLine("Formatted:");
            foreach (ReadResult result in uploaded)
            {
                VariableDefinition definition = device.FDADeviceConfiguration.GetVariableDefinition(result.Name);
                Console.WriteLine("  {0} = {1}", device.ResourceProvider.GetString(definition.Label), device.GetFormattedText(definition.Formatter, result.GetValue(), definition.DisplayFormat));
            }

            Write(device, OperationMode.Offline, new WriteSpecifier("SwitchDelay", new DataValue(DataType.UnsignedInt, 400UL)));
            IAsyncResult download = device.BeginDownload(Guid.NewGuid(), P => Console.WriteLine("  progress {0}%", P.PercentComplete), A => Console.WriteLine("  abort: {0}", A.Details), E => Console.WriteLine("  error: {0}", E), null, null);
            download.AsyncWaitHandle.WaitOne();
            Console.WriteLine("Download: {0}", device.EndDownload(download));
            Print("Online read", Read(device, OperationMode.Online, Parameters));

            Console.WriteLine("Disable communication: {0}", device.DisableCommunication());
            device.Dispose();
            return 0;
        }

        public static DpiList<ReadResult> Read(IDeviceBase device, OperationMode mode, params string[] names)
        {
            DpiList<ReadSpecifier> items = new DpiList<ReadSpecifier>();
            items.AddRange(names.Select(N => new ReadSpecifier(N)));
            DpiList<ReadResult> results = null;
            device.Read(new OperationContext() { OperationMode = mode }, items, R => results = R, null, null).AsyncWaitHandle.WaitOne();
            return results;
        }

        public static DpiList<WriteResult> Write(IDeviceBase device, OperationMode mode, params WriteSpecifier[] writes)
        {
            DpiList<WriteSpecifier> items = new DpiList<WriteSpecifier>();
            items.AddRange(writes);
            DpiList<WriteResult> results = null;
            device.Write(new OperationContext() { OperationMode = mode }, items, R => results = R, null, null).AsyncWaitHandle.WaitOne();
            return results;
        }

        private static void Print(string title, DpiList<ReadResult> results)
        {
            Console.WriteLine(title + ":");
            results.ForEach(R => Console.WriteLine("  {0} = {1} ({2})", R.Name, R.Value, R.StatusCode));
        }

        private static void Print(string title, DpiList<WriteResult> results)
        {
            Console.WriteLine(title + ":");
            results.ForEach(R => Console.WriteLine("  {0}: {1}", R.Name, R.StatusCode));
        }
    }
}
