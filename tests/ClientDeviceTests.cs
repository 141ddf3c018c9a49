/*
 * Checks the SD-3 client device and device model that DeviceFactory builds on a FrameUi, covering
 * frame services, data items, validators, the UI configuration and request handling. Create only
 * builds the device. Open and Ranged then run chosen Initialize steps by reflection through Step,
 * and each of those steps must return true, so tests get a configured device without any window.
 * Tests that send requests set the frame's ServerDevice to a RunningDtm and invoke the device's
 * nonpublic Start themselves first. The Read helper builds good-status results so that data items
 * and validators can be fed with no DTM at all.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Frame;
using uDPI.Common;
using uDPI.Data;
using uDPI.DataTypes;
using uDPI.DataTypes.DataValues;
using uDPI.Device;
using uDPI.UI.Validators;
using Xunit;
using DataType = uDPI.DataTypes.DataType;
using ProgressInfo = uDTM.Common.DataContracts.ProgressInfo;

namespace DeviceSD3.Tests
{
    public class ClientDeviceTests
    {
        /// <summary>
        /// The SD-3 device model, or client device, that the factory creates on the frame stand-in.
        /// </summary>
        private static IClientDevice Create(bool model, FrameUi frame)
        {
            AssemblyPackageInformation package = new AssemblyPackageInformation(RunningDtm.PackageFolder);
            // A true model goes through CreateDeviceModel, which also takes an offline data set,
            // passed as null here, so these models have none; false goes through CreateDevice;
            // both get the same frame and package folder.
            return model ? DeviceFactory.CreateDeviceModel(1033, "SD-3", package, null, frame) : DeviceFactory.CreateDevice(1033, "SD-3", package, frame);
        }

        /// <summary>
        /// The created device after the steps of Initialize that need no WPF: FDA and UI
        /// configuration, formatters, validators and the string table.
        /// </summary>
        private static IClientDevice Open(bool model, FrameUi frame)
        {
            IClientDevice device = Create(model, frame);
            Step(device, "InitializeFDAConfiguration", "SD3/FDA.xml");
            Step(device, "InitializeUIConfiguration", "SD3/UI.xml");
            Step(device, "InitializeFormatters");
            Step(device, "InitializeValidators");
            // The string table is loaded through the resource provider rather than by Step, so
            // nothing here checks its result.
            device.ResourceProvider.LoadLanguageCulture("SD3/Strings.en-US.xml");
            return device;
        }

        private static void Step(IClientDevice device, string name, params object[] args)
        {
            // Searches public and nonpublic instance methods, so the Initialize steps need not be
            // public. A name that matches no method makes GetMethod return null and the call
            // throw, and a name with overloads throws AmbiguousMatchException. The cast needs the
            // method to return bool, and the step name becomes the assertion's message.
            Assert.True((bool)device.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Invoke(device, args), name);
        }

        [Fact]
        public void AClientDeviceFailsARequestWhoseCallbackThrowsAndServesTheNext()
        {
            using (RunningDtm dtm = new RunningDtm(online: false))
            using (IClientDevice device = Create(false, new FrameUi() { ServerDevice = dtm.Device }))
            {
                // Create does not call Start, so the test invokes the nonpublic method itself
                // before sending any request.
                device.GetType().GetMethod("Start", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(device, null);
                OperationContext offline = new OperationContext() { OperationMode = OperationMode.Offline };
                DpiList<ReadResult> results = null;
                // This callback throws; the test still needs this request's handle to be signalled
                // and the request sent right after it to deliver its results.
                System.IAsyncResult failed = device.Read(offline, RunningDtm.Items("Tag"), R => { throw new System.InvalidOperationException(); }, null, null);
                System.IAsyncResult next = device.Read(offline, RunningDtm.Items("Model"), R => results = R, null, null);
                Assert.True(RunningDtm.Wait(failed) && RunningDtm.Wait(next));
                // The value comes from the RunningDtm set as the frame's ServerDevice, whose
                // offline Model is SD-3.
                Assert.Equal("SD-3", results[0].GetValue());
            }
        }

        [Fact]
        public void ADeviceModelsUploadAndDownloadEndFailedWhenTheirLastGroupFails()
        {
            OfflineDataSet dataSet = new OfflineDataSet();
            SD3Device sd3 = new SD3Device();
            // This model holds the OfflineDataSet and is given the SD3Device directly, with no
            // RunningDtm, and only the FDA configuration step runs on it.
            using (DeviceModel model = DeviceFactory.CreateDeviceModel(1033, "SD-3", new AssemblyPackageInformation(RunningDtm.PackageFolder), dataSet, new FrameUi()))
            {
                Step(model, "InitializeFDAConfiguration", "SD3/FDA.xml");
                Assert.True(model.EnableCommunication(sd3));
                // SD3Device leaves a parameter it lacks out of its transaction answer, which gives
                // that parameter a bad status, so the upload cannot fetch OutputInverted and
                // EndUpload returns false.
                sd3.Parameters.Remove("OutputInverted");
                System.IAsyncResult upload = model.BeginUpload(System.Guid.NewGuid(), P => { }, A => { }, E => { }, null, null);
                Assert.True(RunningDtm.Wait(upload));
                Assert.False(model.EndUpload(upload));

                // OfflineDataSet answers a name it doesn't hold with BadUnknownResponse, so the
                // download has no good value for Hysteresis and EndDownload returns false.
                dataSet.Values.Remove("Hysteresis");
                System.IAsyncResult download = model.BeginDownload(System.Guid.NewGuid(), P => { }, A => { }, E => { }, null, null);
                Assert.True(RunningDtm.Wait(download));
                Assert.False(model.EndDownload(download));
            }
        }

        /// <summary>
        /// Each parameter gets one value its validator accepts and one it rejects: an empty tag is
        /// refused, and SwitchDelay takes 65535 but not 65536.
        /// </summary>
        [Theory]
        [InlineData("Tag", "SD3", true)]
        [InlineData("Tag", "", false)]
        [InlineData("SwitchPoint", "12.25", true)]
        [InlineData("SwitchPoint", "100.5", false)]
        [InlineData("Hysteresis", "0.75", true)]
        [InlineData("Hysteresis", "0.755", false)]
        [InlineData("SwitchDelay", "65535", true)]
        [InlineData("SwitchDelay", "65536", false)]
        public void ValidatorsJudgeTheParameters(string name, string value, bool valid)
        {
            using (IClientDevice device = Open(true, new FrameUi()))
            {
                // A validator is looked up by the parameter's own name in the SD-3 configuration.
                Assert.Equal(valid, device.GetValidator(name).IsValid(value));
            }
        }

        /// <summary>
        /// Builds a good-status read result as a device would send it, so items and validators can
        /// be fed without a DTM.
        /// </summary>
        private static ReadResult Read(string name, DataValue value)
        {
            return new ReadResult() { Name = name, Value = value, StatusCode = StatusCode.Good };
        }

        /// <summary>
        /// A client device whose configuration holds the Limit validator, with a range for each
        /// SD-3 display precision.
        /// </summary>
        private static IClientDevice Ranged(FrameUi frame)
        {
            IClientDevice device = Create(false, frame);
            string file = Path.GetTempFileName();
            // The file defines Limit as a DynamicRangeValidator that depends on ByPrecision.
            // ByPrecision is a dynamic range over the variable DisplayPrecision, with ranges named
            // 1, for 0 to 100, and 2, for 0 to 10.
            File.WriteAllText(file, "<configuration><configurationElementTypeSection>"
                + "<add name='DynamicRangeValidator' type='uDPI.Common.DynamicRangeValidatorDefinition, uDPI'/>"
                + "<add name='DynamicRange' type='uDPI.Common.DynamicRangeDefinition, uDPI'/><add name='Range' type='uDPI.Common.RangeDefinition, uDPI'/></configurationElementTypeSection>"
                + "<validatorSection><DynamicRangeValidator name='Limit' type='uDPI.UI.Validators.DynamicRangeValidator, uDPI' dependsOn='ByPrecision'/></validatorSection>"
                + "<dynamicRangeSection><DynamicRange name='ByPrecision' variableName='DisplayPrecision'>"
                + "<Range name='1' minValue='0' maxValue='100'/><Range name='2' minValue='0' maxValue='10'/></DynamicRange></dynamicRangeSection></configuration>");
            // The temporary path goes where Open passes SD3/FDA.xml, so this file replaces the
            // SD-3 configuration for this device; only this step and the validator step run.
            Step(device, "InitializeFDAConfiguration", file);
            Step(device, "InitializeValidators");
            File.Delete(file);
            return device;
        }

        /// <summary>
        /// Traces: precision 1 picks range 1, so 50 passes and 150 fails. Precision 2 picks range
        /// 2, whose maximum of 10 refuses 50. Precision 3 matches no range name, and even 5 is
        /// refused.
        /// </summary>
        [Theory]
        [InlineData(1UL, "50", true)]
        [InlineData(1UL, "150", false)]
        [InlineData(2UL, "50", false)]
        [InlineData(3UL, "5", false)]
        public void ADynamicRangeIsTheOneItsVariableNames(ulong precision, string value, bool valid)
        {
            using (IClientDevice device = Ranged(new FrameUi()))
            {
                IValidator validator = device.GetValidator("Limit");
                // The validator's single item is DisplayPrecision, the variable ByPrecision names,
                // and not the value being validated.
                Assert.Equal("DisplayPrecision", validator.GetValidatorItems().Single().Name);
                // Feeding the precision as a read result chooses the range whose name equals that
                // value.
                validator.UpdateValues(new DpiList<ReadResult>() { Read("DisplayPrecision", new DataValue(DataType.UnsignedInt, precision)) });
                Assert.Equal(valid, validator.IsValid(value));
            }
        }

        [Fact]
        public void DisposedValidatorsReadNoMore()
        {
            GatedDataSet dataSet = new GatedDataSet();
            dataSet.Gate.Set();
            using (RunningDtm dtm = new RunningDtm(dataSet, false))
            using (IClientDevice device = Ranged(new FrameUi() { ServerDevice = dtm.Device }))
            {
                device.GetType().GetMethod("Start", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(device, null);
                // Subscribing to Limit offline returns at least one item and must lead the data
                // set to set its Reading handle within 20 seconds.
                Assert.NotEmpty(device.ValidatorManager.Subscribe(new List<string>() { "Limit" }, OperationMode.Offline));
                Assert.True(dataSet.Reading.WaitOne(20000));
                device.ValidatorManager.Dispose();
                dataSet.Reading.Reset();
                // After the validator manager is disposed and the handle is reset, seven seconds
                // with no new signal count as proof that its reads have stopped.
                Assert.False(dataSet.Reading.WaitOne(7000));
            }
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void DataItemTakesDeviceValueAndUserChange(bool model)
        {
            using (IClientDevice device = Open(model, new FrameUi()))
            {
                // GetOrCreateDataItem keeps one item per name: GetDataItem and a second call give
                // the same instance, while a name the configuration lacks gives null and is not
                // added.
                IDataItem item = device.GetOrCreateDataItem("Tag", OperationMode.Offline);
                Assert.Same(item, device.GetDataItem("Tag"));
                Assert.Same(item, device.GetOrCreateDataItem("Tag", OperationMode.Offline));
                Assert.Null(device.GetOrCreateDataItem("Unknown", OperationMode.Offline));
                Assert.False(device.HasItem("Unknown"));
                List<string> events = new List<string>();
                // The handlers log E.Item.Value as each event fires, so the list holds the item's
                // value at that moment.
                item.DeviceValueChanged += (S, E) => events.Add("device " + E.Item.Value);
                item.UserChangedDataItem += (S, E) => events.Add("user " + E.Item.Value);

                // A device value sets the shown text and leaves the item not hot.
                item.SetDeviceValue(Read("Tag", new DataValue(DataType.String, "LINE-4 SWITCH")));
                Assert.Equal("LINE-4 SWITCH", item.Text);
                Assert.False(item.IsHot);

                // This text has 20 characters, over the 16-character limit the message states. The
                // item still takes it, turns hot, flags it invalid and keeps the error, and the
                // user event still fires.
                item.SetUserValue("LINE-4 SWITCH, NORTH");
                Assert.True(item.IsHot);
                Assert.True(item.IsInvalidData);
                Assert.Equal("The tag takes 1 to 16 characters.", item.ValidationError);

                // A valid user value clears the error. Text follows the user while DeviceValue
                // keeps the last device value, and the writable value carries the user's text
                // under the item's name.
                item.SetUserValue("BENCH-7");
                Assert.False(item.IsInvalidData);
                Assert.Equal("BENCH-7", item.Text);
                Assert.Equal("LINE-4 SWITCH", item.DeviceValue);
                WriteSpecifier write = item.GetWritableValue();
                Assert.Equal("Tag BENCH-7", write.Name + " " + write.Value);
                Assert.Equal("Tag", item.GetItemToRead().Name);

                // ForceSetDeviceValue drops the pending user change: the item is no longer hot and
                // shows the device value again.
                item.ForceSetDeviceValue(Read("Tag", new DataValue(DataType.String, "LINE-4 SWITCH")));
                Assert.False(item.IsHot);
                Assert.Equal("LINE-4 SWITCH", item.Text);
                // The log has the device event from each device value and the user event from both
                // user values, the rejected one included.
                Assert.Equal(new[] { "device LINE-4 SWITCH", "user LINE-4 SWITCH, NORTH", "user BENCH-7", "device LINE-4 SWITCH" }, events);
            }
        }

        /// <summary>
        /// Each case gives the text for a parameter and the value its data type should yield.
        /// Assert.Equal on boxed objects compares the type as well as the value, so 400 must arrive
        /// as ulong and 14.5 as float.
        /// </summary>
        [Theory]
        [InlineData("SwitchPoint", "14.5", 14.5f)]
        [InlineData("SwitchDelay", "400", 400UL)]
        [InlineData("OutputInverted", "True", true)]
        public void DataItemWritesUserTextAsItsDataType(string name, string text, object value)
        {
            using (IClientDevice device = Open(true, new FrameUi()))
            {
                IDataItem item = device.GetOrCreateDataItem(name, OperationMode.Offline);
                item.SetFormatedValue(text);
                Assert.Equal(value, item.GetWritableValue().Value.Value);
                Assert.False(item.IsInvalidData);
            }
        }

        [Fact]
        public void UIConfigurationNamesTheParameters()
        {
            using (IClientDevice device = Open(true, new FrameUi()))
            {
                Assert.Equal("SwitchPoint", device.UIConfiguration.GetWidgetDefinition("SwitchPoint").DataItem);
                Assert.Null(device.UIConfiguration.GetWidgetDefinition("Unknown"));
                MenuGroupDefinition menu = device.UIConfiguration.GetMenuGroupDefinition();
                // Cast throws if any child of the root menu is not a MenuGroupDefinition; every
                // child's Action must name a widget that exists.
                Assert.All(menu.Children.Cast<MenuGroupDefinition>(), M => Assert.NotNull(device.UIConfiguration.GetWidgetDefinition(M.Action)));
                // The root menu has eight children, as many as the parameters Program lists.
                Assert.Equal(8, menu.Children.Count);
                Assert.Null(device.UIConfiguration.GetMenuGroupDefinition("Unknown"));
            }
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void FrameServicesReachTheFrame(bool model)
        {
            // The frame answers every message box with buttonOk and reports itself as an observer,
            // so both answers can be checked as they come back through the device.
            FrameUi frame = new FrameUi() { MessageBoxAnswer = MessageBoxResult.buttonOk, Observer = true };
            List<string> launched = new List<string>();
            frame.ShowPopup += P => launched.Add(P);
            frame.ShowMethod += M => launched.Add(M);
            using (IClientDevice device = Create(model, frame))
            {
                List<bool> states = new List<bool>();
                device.OnlineStateChangedEvent += S => states.Add(S);
                // Every overload reaches the frame with its text; FrameUi records the texts in
                // order and ignores caption, buttons, type and default.
                Assert.Equal(MessageBoxResult.buttonOk, device.ShowMessageBox("1"));
                Assert.Equal(MessageBoxResult.buttonOk, device.ShowMessageBox("2", "SD-3"));
                Assert.Equal(MessageBoxResult.buttonOk, device.ShowMessageBox("3", "SD-3", MessageButtons.buttonsOk));
                Assert.Equal(MessageBoxResult.buttonOk, device.ShowMessageBox("4", "SD-3", MessageButtons.buttonsOk, MessageType.messageInformation));
                Assert.Equal(MessageBoxResult.buttonOk, device.ShowMessageBox("5", "SD-3", MessageButtons.buttonsOk, MessageType.messageInformation, MessageBoxResult.buttonOk));
                // The device gives back the frame's id, which FrameUi makes with Guid.NewGuid.
                Assert.NotEqual(System.Guid.Empty, device.ShowProgress("Upload", () => true));
                device.UpdateProgress(new ProgressInfo(50));
                device.EndShowProgress(new ProgressInfo(100));
                device.LaunchPopup("SwitchPoint");
                device.LaunchMethod("Reset");
                device.NotifyAuditTrailEvents(new DpiList<AuditTrailNotification>() { new AuditTrailNotification() }, "Tag", false);
                // Each call raises OnlineStateChangedEvent with its argument, giving the states
                // true and then false.
                device.OnOnlineStateChange(true);
                device.OnOnlineStateChange(false);

                Assert.Equal(new[] { "1", "2", "3", "4", "5" }, frame.MessageBoxes);
                // FrameUi records ShowProgress as a ProgressInfo built with 0, so together with
                // the two updates the list reads 0, 50, 100.
                Assert.Equal(new[] { 0, 50, 100 }, frame.Progress.Select(P => P.PercentComplete));
                Assert.Equal(new[] { "SwitchPoint", "Reset" }, launched);
                Assert.Single(frame.AuditTrail);
                Assert.True(device.IsObserver);
                Assert.Equal(new[] { true, false }, states);
            }
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void FrameServicesRefuseNoFrameOrEmptyText(bool model)
        {
            FrameUi frame = new FrameUi() { MessageBoxAnswer = MessageBoxResult.buttonOk };
            using (IClientDevice device = Create(model, frame))
            {
                // Empty or null text gets buttonCancel from the device itself: the frame, set to
                // answer buttonOk, records no message box.
                Assert.Equal(MessageBoxResult.buttonCancel, device.ShowMessageBox(""));
                Assert.Equal(MessageBoxResult.buttonCancel, device.ShowMessageBox(null, "SD-3", MessageButtons.buttonsOk, MessageType.messageInformation, MessageBoxResult.buttonOk));
                // A null notification list is not passed on, so the frame's audit trail stays
                // empty.
                device.NotifyAuditTrailEvents(null, "Tag", false);
                Assert.Empty(frame.MessageBoxes);
                Assert.Empty(frame.AuditTrail);
            }
            // With no frame the device answers on its own: buttonCancel for a message box, an
            // empty progress id, and false for IsObserver.
            using (IClientDevice device = Create(model, null))
            {
                Assert.Equal(MessageBoxResult.buttonCancel, device.ShowMessageBox("1", "SD-3"));
                Assert.Equal(System.Guid.Empty, device.ShowProgress("Upload", () => true));
                Assert.False(device.IsObserver);
            }
        }
    }
}
