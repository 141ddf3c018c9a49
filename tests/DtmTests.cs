/*
 * Drives the SD-3 DTM's server device through RunningDtm, backed by an OfflineDataSet and an
 * SD3Device, covering offline and online reads and writes, upload and download, cancellation,
 * failure reporting and refused start-up. Requests go through Program.Read and Program.Write,
 * which wait on each request's handle and return what its callback gave. The tests then use
 * dtm.Offline and dtm.Online to read values back from the data set and the device table and see
 * where a change landed. A RunningDtm made with online false starts without enabled communication,
 * while the default one has it enabled.
 */
using System;
using System.Collections.Generic;
using DeviceSD3.BL;
using Frame;
using uDPI.Common;
using uDPI.DataTypes;
using uDPI.DataTypes.DataValues;
using uDPI.Device;
using Xunit;
using DataType = uDPI.DataTypes.DataType;

namespace DeviceSD3.Tests
{
    public class DtmTests
    {
        [Fact]
        public void OfflineReadGivesTheDefaultsAndWriteChangesTheDataSet()
        {
            using (RunningDtm dtm = new RunningDtm(online: false))
            {
                DpiList<ReadResult> read = Program.Read(dtm.Device, OperationMode.Offline, "DeviceTypeCode", "SwitchPoint", "Model");
                // These are the DTM's offline defaults, not the SD3Device values: SwitchPoint is
                // 10.5 here but 12.25 on the device. The boxed comparison also checks each type.
                Assert.Equal(new object[] { 58497UL, 10.5f, "SD-3" }, read.ConvertAll(R => R.GetValue()));

                DpiList<WriteResult> written = Program.Write(dtm.Device, OperationMode.Offline, new WriteSpecifier("Tag", new DataValue(DataType.String, "BENCH-7")), new WriteSpecifier("SwitchDelay", new DataValue(DataType.UnsignedInt, 400UL)));
                Assert.All(written, W => Assert.False(W.IsStatusBad()));
                Assert.Equal("BENCH-7", Program.Read(dtm.Device, OperationMode.Offline, "Tag")[0].GetValue());
                // dtm.Offline looks in the data set itself, which shows that the write reached it.
                Assert.Equal(400UL, dtm.Offline("SwitchDelay").Value);
            }
        }

        [Fact]
        public void OnlineReadAndWriteReachTheDeviceUntilCommunicationIsDisabled()
        {
            using (RunningDtm dtm = new RunningDtm())
            {
                Assert.True(dtm.Sd3.CommunicationEnabled);
                // Missing is not in the SD3Device table, so it is left out of the answer and its
                // read gives null with a bad status.
                DpiList<ReadResult> read = Program.Read(dtm.Device, OperationMode.Online, "Tag", "Hysteresis", "Missing");
                Assert.Equal(new object[] { "LINE-4 SWITCH", 0.75f, null }, read.ConvertAll(R => R.GetValue()));
                Assert.True(read[2].IsStatusBad());

                Program.Write(dtm.Device, OperationMode.Online, new WriteSpecifier("SwitchPoint", new DataValue(DataType.Float, 14.5f)), new WriteSpecifier("Tag", new DataValue(DataType.String, "T2")));
                // Both writes land in the SD3Device table.
                Assert.Equal(new object[] { 14.5f, "T2" }, new[] { dtm.Online("SwitchPoint"), dtm.Online("Tag") });

                dtm.Sd3.Parameters.Remove("Hysteresis");
                // Removing a parameter the device answered before makes its next online read bad.
                Assert.True(Program.Read(dtm.Device, OperationMode.Online, "Hysteresis")[0].IsStatusBad());

                Assert.True(dtm.Device.DisableCommunication());
                Assert.False(dtm.Sd3.CommunicationEnabled);
                // Once communication is disabled, an online Read returns null instead of an async
                // result.
                Assert.Null(dtm.Device.Read(new OperationContext() { OperationMode = OperationMode.Online }, RunningDtm.Items("Tag"), R => { }, null, null));
            }
        }

        [Fact]
        public void UploadCopiesTheDeviceIntoTheDataSetWithProgress()
        {
            using (RunningDtm dtm = new RunningDtm())
            {
                List<int> progress = new List<int>();
                List<string> problems = new List<string>();
                IAsyncResult upload = dtm.Device.BeginUpload(Guid.NewGuid(), P => progress.Add(P.PercentComplete), A => problems.Add(A.Details), problems.Add, null, null);
                Assert.True(RunningDtm.Wait(upload));
                Assert.True(dtm.Device.EndUpload(upload));
                // Four progress reports in steps of 25 end at 100, with no abort or error
                // reported.
                Assert.Equal(new[] { 25, 50, 75, 100 }, progress);
                Assert.Empty(problems);
                // After the upload, the data set holds each device value.
                foreach (string name in dtm.Sd3.Parameters.Keys)
                {
                    Assert.Equal(dtm.Online(name), dtm.Offline(name).Value);
                }
            }
        }

        [Fact]
        public void UploadAndDownloadOfAGivenListMoveOnlyThoseItems()
        {
            using (RunningDtm dtm = new RunningDtm())
            {
                IAsyncResult upload = dtm.Device.BeginUpload(Guid.NewGuid(), RunningDtm.Items("Tag", "Hysteresis"), P => { }, A => { }, E => { }, null, null);
                Assert.True(RunningDtm.Wait(upload) && dtm.Device.EndUpload(upload));
                // Only the listed items move: SwitchPoint keeps the offline default 10.5 rather
                // than the device's 12.25.
                Assert.Equal(new object[] { "LINE-4 SWITCH", 0.75f, 10.5f }, new[] { dtm.Offline("Tag").Value, dtm.Offline("Hysteresis").Value, dtm.Offline("SwitchPoint").Value });

                IAsyncResult download = dtm.Device.BeginDownload(Guid.NewGuid(), RunningDtm.Items("SwitchDelay"), P => { }, A => { }, E => { }, null, null);
                Assert.True(RunningDtm.Wait(download) && dtm.Device.EndDownload(download));
                // The download sends only SwitchDelay, so the device takes the data set's 100 in
                // place of 250, while its Tag is unchanged.
                Assert.Equal(new object[] { 100UL, "LINE-4 SWITCH" }, new[] { dtm.Online("SwitchDelay"), dtm.Online("Tag") });
            }
        }

        [Fact]
        public void DownloadWritesTheDataSetToTheDevice()
        {
            using (RunningDtm dtm = new RunningDtm())
            {
                Program.Write(dtm.Device, OperationMode.Offline, new WriteSpecifier("Tag", new DataValue(DataType.String, "NEW")));
                List<string> problems = new List<string>();
                IAsyncResult download = dtm.Device.BeginDownload(Guid.NewGuid(), P => { }, A => problems.Add(A.Details), problems.Add, null, null);
                Assert.True(RunningDtm.Wait(download));
                Assert.True(dtm.Device.EndDownload(download));
                Assert.Empty(problems);
                // Every data set value reaches the device: the new Tag, and the offline defaults
                // that replace the device's 12.25, 250, true and 2.
                Assert.Equal(new object[] { "NEW", 10.5f, 100UL, false, 1UL }, new[] { dtm.Online("Tag"), dtm.Online("SwitchPoint"), dtm.Online("SwitchDelay"), dtm.Online("OutputInverted"), dtm.Online("DisplayPrecision") });
            }
        }

        [Fact]
        public void CancellingAnUploadStopsItAtTheNextGroup()
        {
            using (RunningDtm dtm = new RunningDtm())
            {
                IAsyncResult upload = null;
                // The progress callback cancels its own upload at the first report; the lambda
                // reads the upload variable only when it runs.
                upload = dtm.Device.BeginUpload(Guid.NewGuid(), P => dtm.Device.CancelUploadDownload(upload), A => { }, E => { }, null, null);
                Assert.True(RunningDtm.Wait(upload));
                // A cancelled upload makes EndUpload throw DpiAsyncOperationCancelledException
                // rather than return false.
                Assert.Throws<uDPI.Util.DpiAsyncOperationCancelledException>(() => dtm.Device.EndUpload(upload));
                Assert.Equal(58497UL, dtm.Offline("DeviceTypeCode").Value);
                // DeviceTypeCode is 58497 both on the device and by default, so only Tag shows the
                // stop: it keeps SD3 instead of the device's LINE-4 SWITCH.
                Assert.Equal("SD3", dtm.Offline("Tag").Value);
            }
        }

        [Fact]
        public void UploadAndDownloadReportWhatTheyCannotDo()
        {
            using (RunningDtm dtm = new RunningDtm(online: false))
            {
                List<string> aborts = new List<string>();
                // Three uploads are refused, each with one abort: two while communication is off,
                // with and without a list, and one with an empty list once communication is on.
                IAsyncResult upload = dtm.Device.BeginUpload(Guid.NewGuid(), P => { }, A => aborts.Add(A.Details), E => { }, null, null);
                Assert.True(RunningDtm.Wait(upload));
                Assert.False(dtm.Device.EndUpload(upload));
                upload = dtm.Device.BeginUpload(Guid.NewGuid(), RunningDtm.Items("Tag"), P => { }, A => aborts.Add(A.Details), E => { }, null, null);
                Assert.True(RunningDtm.Wait(upload));
                Assert.False(dtm.Device.EndUpload(upload));

                Assert.True(dtm.Device.EnableCommunication(dtm.Sd3));
                upload = dtm.Device.BeginUpload(Guid.NewGuid(), new DpiList<ReadSpecifier>(), P => { }, A => aborts.Add(A.Details), E => { }, null, null);
                Assert.True(RunningDtm.Wait(upload));
                Assert.False(dtm.Device.EndUpload(upload));
                Assert.Equal(3, aborts.Count);

                List<string> errors = new List<string>();
                dtm.Sd3.Parameters.Remove("Hysteresis");
                // A parameter missing on the device fails the upload with a single error whose
                // text names it.
                upload = dtm.Device.BeginUpload(Guid.NewGuid(), P => { }, A => { }, E => errors.Add(E), null, null);
                Assert.True(RunningDtm.Wait(upload));
                Assert.False(dtm.Device.EndUpload(upload));
                Assert.Contains("Hysteresis", Assert.Single(errors));

                // Hysteresis is put back on the device from the data set, so only the Tag removed
                // from the data set fails the download, again with a single error naming it.
                dtm.Sd3.Parameters["Hysteresis"] = dtm.Offline("Hysteresis");
                dtm.DataSet.Values.Remove("Tag");
                errors.Clear();
                IAsyncResult download = dtm.Device.BeginDownload(Guid.NewGuid(), P => { }, A => { }, E => errors.Add(E), null, null);
                Assert.True(RunningDtm.Wait(download));
                Assert.False(dtm.Device.EndDownload(download));
                Assert.Contains("Tag", Assert.Single(errors));
            }
        }

        [Fact]
        public void TheDeviceIsNotCreatedForAnUnknownTypeOrLanguage()
        {
            // Language 1031 gives no server device, unlike the 1033 used elsewhere.
            Assert.Null(SD3Dtm.StartServerDevice(1031, new OfflineDataSet()));
            // An unknown device type, or a package folder that does not exist, makes DeviceFactory
            // return null.
            Assert.Null(DeviceFactory.CreateDevice(1033, "SD-4", new AssemblyPackageInformation(RunningDtm.PackageFolder), new OfflineDataSet()));
            Assert.Null(DeviceFactory.CreateDevice(1033, "SD-3", new AssemblyPackageInformation(RunningDtm.PackageFolder + "/missing"), new OfflineDataSet()));
        }
    }
}
