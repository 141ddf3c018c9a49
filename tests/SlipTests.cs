/*
 * Tests device model state events, enumeration lookup, offline write results, the float format
 * validator and the cancelling of a queued server read. The last test uses GatedDataSet to hold
 * the first read at the channel, so that a second read is still queued when it is cancelled.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Frame;
using uDPI.Common;
using uDPI.DataTypes;
using uDPI.DataTypes.DataValues;
using uDPI.Device;
using uDPI.UI.Validators;
using Xunit;
using DataType = uDPI.DataTypes.DataType;

namespace DeviceSD3.Tests
{
    public class SlipTests
    {
        [Fact]
        public void ADeviceModelGoesOffline()
        {
            // 1033 is the language code the registry maps to the English string table.
            // OnOnlineStateChange(false) is expected to raise the event exactly once, with false.
            using (DeviceModel model = DeviceFactory.CreateDeviceModel(1033, "SD-3", new AssemblyPackageInformation(RunningDtm.PackageFolder), new OfflineDataSet(), new FrameUi()))
            {
                List<bool> states = new List<bool>();
                model.OnlineStateChangedEvent += states.Add;
                model.OnOnlineStateChange(false);
                Assert.Equal(new[] { false }, states);
            }
        }

        [Fact]
        public void AnEnumerationGivesTheValueOfTheItemNamed()
        {
            EnumerationDefinition enumeration = new EnumerationDefinition();
            enumeration.AddElement(new EnumItemDefinition() { Name = "V", Value = "0" });
            enumeration.AddElement(new EnumItemDefinition() { Name = "mA", Value = "1" });
            // GetItemValue finds an item by name and returns its Value text.
            Assert.Equal("1", enumeration.GetItemValue("mA", null));
        }

        [Fact]
        public void AnOfflineWriteAnswersEveryNamedItem()
        {
            using (RunningDtm dtm = new RunningDtm(online: false))
            {
                // Four writes go in but only three results come back. The specifier with an empty
                // name gets none, the null value is answered BadTypeMismatch, and the other two
                // are Good.
                DpiList<WriteResult> results = Program.Write(dtm.Device, OperationMode.Offline,
                    new WriteSpecifier("Tag", new DataValue(DataType.String, "A")),
                    new WriteSpecifier("", new DataValue(DataType.String, "unnamed")),
                    new WriteSpecifier("Hysteresis", null),
                    new WriteSpecifier("SwitchDelay", new DataValue(DataType.UnsignedInt, 7UL)));
                Assert.Equal(new[] { "Tag Good", "Hysteresis BadTypeMismatch", "SwitchDelay Good" }, results.ConvertAll(R => R.Name + " " + R.StatusCode));
                // The ulong written for SwitchDelay is kept as a ulong in the offline data set.
                Assert.Equal(7UL, dtm.Offline("SwitchDelay").Value);
            }
        }

        [Theory]
        [InlineData("5", true)]
        [InlineData("5.0", true)]
        [InlineData("5.5", true)]
        [InlineData("5.55", false)]
        [InlineData("12,5", true, "de-DE")]
        [InlineData("12,55", false, "de-DE")]
        public void AFloatFormatTakesWholeNumbers(string value, bool valid, string culture = "en-US")
        {
            CultureInfo current = CultureInfo.CurrentCulture;
            CultureInfo.CurrentCulture = new CultureInfo(culture);
            try
            {
                // With format 3.1f the test expects at most one decimal digit to pass and two to
                // fail. The decimal separator follows the current culture, so "12,5" passes under
                // de-DE.
                FloatFormatValidator validator = new FloatFormatValidator(new FormatValidatorDefinition() { Format = "3.1f" }, null, RunningDtm.Log);
                Assert.Equal(valid, validator.IsValid(value));
            }
            finally
            {
                // Restoring in finally keeps later tests on the thread in their own culture.
                CultureInfo.CurrentCulture = current;
            }
        }

        [Fact]
        public void AServerReadCancelledBeforeItRunsNeverRuns()
        {
            GatedDataSet dataSet = new GatedDataSet();
            using (RunningDtm dtm = new RunningDtm(dataSet, false))
            {
                OperationContext offline = new OperationContext() { OperationMode = OperationMode.Offline };
                bool cancelledRan = false;
                IAsyncResult first = dtm.Device.Read(offline, RunningDtm.Items("Tag"), R => { }, null, null);
                // Waiting for Reading ensures the first read is held at the gate before the second
                // is issued, so Model is still queued when it is cancelled.
                Assert.True(dataSet.Reading.WaitOne(20000));
                IAsyncResult cancelled = dtm.Device.Read(offline, RunningDtm.Items("Model"), R => cancelledRan = true, null, null);
                dtm.Device.CancelRequest(cancelled, OperationMode.Offline);
                dataSet.Gate.Set();
                Assert.True(RunningDtm.Wait(first));
                // A later read shows the queue kept running. Reads then shows Model never reached
                // the channel, and the cancelled request neither ran its callback nor completed.
                Program.Read(dtm.Device, OperationMode.Offline, "SwitchPoint");
                Assert.Equal(new[] { "Tag", "SwitchPoint" }, dataSet.Reads);
                Assert.False(cancelledRan || cancelled.IsCompleted);
            }
        }
    }
}
