/*
 * Tests the configuration loader, the device registry parser, typed value parsing, the request
 * priority queue and the async operation type. Load writes the given sections into a temporary XML
 * file, together with a type section that maps the element name Variable to VariableDefinition. It
 * loads that file through a type loader over the package folder and then deletes it, so each test
 * sees only the parsed result and the Load outcome.
 */
using System;
using System.IO;
using System.Linq;
using uDPI.Common;
using uDPI.Core;
using uDPI.DataAccess;
using uDPI.DataTypes;
using uDPI.DataTypes.DataValues;
using uDPI.Util;
using Xunit;
using DataType = uDPI.DataTypes.DataType;

namespace DeviceSD3.Tests
{
    public class FrameworkTests
    {
        /// <summary>
        /// Returns the configuration even when loading fails, so a caller can still call Load again
        /// on it, as the parse-failure test does with a missing path.
        /// </summary>
        private static FDADeviceConfiguration Load(string sections, out bool loaded)
        {
            string file = Path.GetTempFileName();
            File.WriteAllText(file, "<configuration><configurationElementTypeSection>"
                + "<add name='Variable' type='uDPI.Common.VariableDefinition, uDPI'/></configurationElementTypeSection>" + sections + "</configuration>");
            FDADeviceConfiguration configuration = new FDADeviceConfiguration(new TypeLoader(new DPIPackage(new AssemblyPackageInformation(RunningDtm.PackageFolder), RunningDtm.Log), RunningDtm.Log), RunningDtm.Log);
            loaded = configuration.Load(file);
            // The file is deleted right after Load returns, so nothing checked later may depend on
            // it.
            File.Delete(file);
            return configuration;
        }

        [Fact]
        public void ConfigurationSectionsAddRefineRemoveAndInsertFromATemplate()
        {
            bool loaded;
            // Trace: A and C are declared and B is added with add typeof. A is refined with a
            // default of 7, C is removed, D is declared and Limit is inserted from the template,
            // which leaves A, B, D, Limit in order.
            FDADeviceConfiguration configuration = Load("<templateSection><Variable name='Limit' dataType='Float'/></templateSection>"
                + "<variableSection><Variable name='A' dataType='Int16'/><add typeof='Variable' name='B' label='LBL_B'/><Variable name='C'/>"
                + "<refine name='A' defaultValue='7'/><remove name='C'/><Variable name='D'/><insert name='Limit'/></variableSection>", out loaded);

            Assert.True(loaded);
            Assert.Equal(new[] { "A", "B", "D", "Limit" }, configuration.GetSection("variableSection").Children.Select(C => C.Name));
            VariableDefinition a = configuration.GetVariableDefinition("A");
            // Refining A keeps its Int16 data type and adds the default, and TypeOf records the
            // element name Variable.
            Assert.Equal(new[] { "Int16", "7", "Variable" }, new[] { a.DataType, a.DefaultValue, a.TypeOf });
            Assert.Equal("LBL_B", configuration.GetVariableDefinition("B").Label);
            VariableDefinition limit = configuration.GetVariableDefinition("Limit");
            Assert.Equal("Float", limit.DataType);
            // The inserted Limit is a separate copy of the template element, reparented to the
            // variable section.
            Assert.NotSame(configuration.GetSection("templateSection").GetElement("Limit"), limit);
            Assert.Same(configuration.GetSection("variableSection"), limit.Parent);
        }

        [Fact]
        public void AConfigurationThatDoesNotParseIsNotLoaded()
        {
            bool loaded;
            // An element type absent from the type section makes Load return false.
            Load("<variableSection><Unknown name='A'/></variableSection>", out loaded);
            Assert.False(loaded);
            // Loading a path with no file behind it also returns false.
            Assert.False(Load("", out loaded).Load("SD3/Missing.xml"));
        }

        [Fact]
        public void TheDeviceRegistryIsReadFromItsText()
        {
            // GetDeviceType looks a device up by name and gives null for an unknown one; Serialize
            // gives null for a bare Registry element.
            DeviceTypes registry = DeviceTypes.Serialize(File.ReadAllText(Path.Combine(RunningDtm.PackageFolder, "DeviceRegistry.xml")));
            DeviceType sd3 = registry.GetDeviceType("SD-3");
            Assert.Equal("SD3/Protocol.xml", sd3.PacakgeInfo.ProtocolConfiguration);
            Assert.Equal("uDPI.DataAccess.Online.OnlineDataSource, uDPI", sd3.DataSources.DataSource.Find(D => D.Name == "Online").Type);
            Assert.Equal("SD3/Strings.en-US.xml", sd3.SupportedLanguages.Lanuguages.Single(L => L.Code == "1033").Culture);
            Assert.Null(registry.GetDeviceType("SD-4"));
            Assert.Null(DeviceTypes.Serialize("<Registry/>"));
        }

        /// <summary>
        /// Text becomes each type's CLR value, so Int gives long and UnsignedInt gives ulong, and
        /// NotDefined keeps the string. GetDataValue returns null when the text does not fit: "3.5"
        /// is not an integer, 300 exceeds a byte's 0 to 255 range, and "yes" is not a Bool.
        /// </summary>
        [Theory]
        [InlineData(DataType.Bool, "true", true)]
        [InlineData(DataType.Byte, "200", (byte)200)]
        [InlineData(DataType.Double, "1.25", 1.25)]
        [InlineData(DataType.Float, "-2.5", -2.5f)]
        [InlineData(DataType.Int, "-3", -3L)]
        [InlineData(DataType.UnsignedInt, "58497", 58497UL)]
        [InlineData(DataType.String, "SD-3", "SD-3")]
        [InlineData(DataType.NotDefined, "x", "x")]
        [InlineData(DataType.Int, "3.5", null)]
        [InlineData(DataType.Byte, "300", null)]
        [InlineData(DataType.Bool, "yes", null)]
        public void DataValuesAreParsedAsTheirType(DataType dataType, string text, object value)
        {
            DataValue dataValue = DataValue.GetDataValue(dataType, text);
            Assert.Equal(value, dataValue == null ? null : dataValue.Value);
        }

        [Fact]
        public void TimeValuesAreParsed()
        {
            // A date and time written without seconds parses to a DateTime whose seconds are zero.
            Assert.Equal(new DateTime(2026, 12, 18, 10, 30, 0), DataValue.GetDataValue(DataType.Time, "2026-12-18 10:30").Value);
        }

        [Fact]
        public void RequestsAreTakenByPriorityThenInTheOrderMade()
        {
            PriorityQueue<DPIRequest> queue = new PriorityQueue<DPIRequest>();
            // Indices 0 to 5 hold Low, Medium, Critical, Medium, High, Medium. The expected order
            // 2, 4, 1, 3, 5, 0 is therefore Critical, High, the three Mediums in the order they
            // were enqueued, then Low.
            Priorities[] priorities = { Priorities.Low, Priorities.Medium, Priorities.Critical, Priorities.Medium, Priorities.High, Priorities.Medium };
            DPIRequest[] requests = priorities.Select(P => new DPIReadRequest(null, new OperationContext() { Priority = P }, null, null)).ToArray();
            foreach (DPIRequest request in requests)
            {
                queue.Enqueue(request);
            }
            int[] expected = { 2, 4, 1, 3, 5, 0 };
            Assert.Equal(expected.Select(I => requests[I]), expected.Select(I => queue.GetNextRequest()));
            // An empty queue gives null instead of throwing.
            Assert.Null(queue.GetNextRequest());
        }

        [Fact]
        public void AnAsyncOperationCompletesFailsAndCancels()
        {
            bool completedInCallback = false;
            DpiAsyncOperation<int> operation = null;
            // The callback records whether the operation was already marked completed while its
            // wait handle was still unset. So Complete must set IsCompleted, run the callback and
            // only then signal the handle.
            operation = new DpiAsyncOperation<int>(R => completedInCallback = R.IsCompleted && !R.AsyncWaitHandle.WaitOne(0), null);
            // Reading Result before completion throws InvalidOperationException.
            Assert.Throws<InvalidOperationException>(() => operation.Result);
            operation.Complete(5);
            Assert.True(completedInCallback && operation.AsyncWaitHandle.WaitOne(0));
            Assert.Equal(5, operation.Result);
            // Cancelling after completion does not make ThrowIfCancellationRequested throw.
            operation.Cancel();
            operation.ThrowIfCancellationRequested();

            DpiAsyncOperation<int> failed = new DpiAsyncOperation<int>(null, null);
            // A failed operation rethrows its exception type from Result.
            failed.HandleException(new TimeoutException());
            Assert.Throws<TimeoutException>(() => failed.Result);

            DpiAsyncOperation cancelled = new DpiAsyncOperation(null, null);
            cancelled.Cancel();
            Assert.Throws<DpiAsyncOperationCancelledException>(() => cancelled.ThrowIfCancellationRequested());
            // Cancel only flags the operation; it stays not completed.
            Assert.False(cancelled.IsCompleted);
        }
    }
}
