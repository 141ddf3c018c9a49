/*
 * Tests feature detection, feature-set expressions, item filtering in downloads, formatted text
 * and the English string table, each against a freshly started server device from RunningDtm. Most
 * tests call Upload first, because features and configured formatters take effect here only after
 * the device identity has been read. The formatter manager test shows the opposite case, where
 * nothing is read.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Frame;
using uDPI.Common;
using uDPI.DataTypes;
using uDPI.DataTypes.DataValues;
using uDPI.Formatters;
using Xunit;
using DataType = uDPI.DataTypes.DataType;

namespace DeviceSD3.Tests
{
    public class FeatureFormatterTests
    {
        /// <summary>
        /// Uploads from the connected device and asserts it finishes within RunningDtm.Wait's
        /// 20-second limit; the three lambda callbacks do nothing.
        /// </summary>
        private static void Upload(RunningDtm dtm)
        {
            IAsyncResult upload = dtm.Device.BeginUpload(Guid.NewGuid(), P => { }, A => { }, E => { }, null, null);
            Assert.True(RunningDtm.Wait(upload));
        }

        [Fact]
        public void TheSd3FeatureFollowsTheDeviceIdentity()
        {
            using (RunningDtm dtm = new RunningDtm())
            {
                // The feature is off until an upload reads the identity. After the type code is
                // changed on the device and uploaded again, it turns off, so it follows the latest
                // upload.
                Assert.False(dtm.Device.IsFeatureEnabled("SD3"));
                Upload(dtm);
                Assert.True(dtm.Device.IsFeatureEnabled("SD3"));

                dtm.Sd3.Parameters["DeviceTypeCode"] = new DataValue(DataType.UnsignedInt, 0x1234UL);
                Upload(dtm);
                Assert.False(dtm.Device.IsFeatureEnabled("SD3"));
            }
        }

        /// <summary>
        /// After an upload only SD3 among these names is enabled. So "Not Other And SD3" is true
        /// And true, while "Not SD3 Or Other" is false Or false.
        /// </summary>
        [Theory]
        [InlineData("SD3 And Other Or Other2", false)]
        [InlineData("(Other Or SD3) And SD3", true)]
        [InlineData("Other Or SD3 And SD3", true)]
        [InlineData("Not Other And SD3", true)]
        [InlineData("Not SD3 Or Other", false)]
        public void FeatureSetsCombineAndOrNotAndParentheses(string expression, bool match)
        {
            using (RunningDtm dtm = new RunningDtm())
            {
                Upload(dtm);
                Assert.Equal(match, dtm.Device.IsFeatureSetMatch(expression));
            }
        }

        [Fact]
        public void DownloadSkipsAnItemWhoseFeatureIsOff()
        {
            // Starts disconnected, so the offline write and the identity change both happen before
            // EnableCommunication connects.
            using (RunningDtm dtm = new RunningDtm(online: false))
            {
                Program.Write(dtm.Device, OperationMode.Offline, new WriteSpecifier("Tag", new DataValue(DataType.String, "NEW")));
                dtm.Sd3.Parameters["DeviceTypeCode"] = new DataValue(DataType.UnsignedInt, 0x1234UL);
                Assert.True(dtm.Device.EnableCommunication(dtm.Sd3));
                IAsyncResult download = dtm.Device.BeginDownload(Guid.NewGuid(), P => { }, A => { }, E => { }, null, null);
                Assert.True(RunningDtm.Wait(download));
                Assert.True(dtm.Device.EndDownload(download));
                Assert.Equal("NEW", dtm.Online("Tag"));
                Assert.Equal(true, dtm.Online("OutputInverted"));

                // A second download names both items and collects errors; the test expects the
                // list to stay empty.
                List<string> errors = new List<string>();
                download = dtm.Device.BeginDownload(Guid.NewGuid(), RunningDtm.Items("Tag", "OutputInverted"), P => { }, A => { }, errors.Add, null, null);
                Assert.True(RunningDtm.Wait(download));
                Assert.True(dtm.Device.EndDownload(download));
                Assert.Empty(errors);
            }
        }

        /// <summary>
        /// Hexa turns 58497 into 0xE481 (57344 + 1024 + 128 + 1), and ulong, numeric string and
        /// double inputs all give the same text. An unknown formatter name falls back to the
        /// value's plain text "7".
        /// </summary>
        [Theory]
        [InlineData("Float", 0.5f, "0.00", "0.50")]
        [InlineData("Int", 250UL, "0 ms", "250 ms")]
        [InlineData("Hexa", 58497UL, null, "0xE481")]
        [InlineData("Hexa", "58497", null, "0xE481")]
        [InlineData("Hexa", 58497.0, null, "0xE481")]
        [InlineData("String", "SD-3", null, "SD-3")]
        [InlineData("DynamicPrecision", 12.3456f, "DisplayPrecision", "12.35")]
        [InlineData("NoSuchFormatter", 7, null, "7")]
        public void FormattedTextComesFromTheConfiguredFormatter(string formatter, object value, string format, string text)
        {
            using (RunningDtm dtm = new RunningDtm())
            {
                Upload(dtm);
                Assert.Equal(text, dtm.Device.GetFormattedText(formatter, value, format));
            }
        }

        [Fact]
        public void FloatTextKeepsItsFormatUnderACommaCulture()
        {
            CultureInfo culture = CultureInfo.CurrentCulture;
            try
            {
                // Under de-DE the comma becomes the separator, while "0.00" still rounds
                // 12.345678901 to two places; the finally block restores the caller's culture for
                // later tests on the thread.
                CultureInfo.CurrentCulture = new CultureInfo("de-DE");
                Assert.Equal("12,35", new FloatFormatter(null, null, null).Format(12.345678901, "0.00"));
            }
            finally
            {
                CultureInfo.CurrentCulture = culture;
            }
        }

        [Fact]
        public void FormatterManagerWithoutDeviceOrLoggerCompletesAnEmptyReadOnce()
        {
            // With no device and no logger nothing is read, yet Initialize plus SubscribeAll raise
            // FormattersReadComplete exactly once. Hexa then returns plain "7" instead of the hex
            // text seen after an upload.
            FormatterManager manager = new FormatterManager(null, null);
            int completed = 0;
            manager.FormattersReadComplete += () => completed++;
            manager.Initialize();
            manager.SubscribeAll(OperationMode.Online);
            Assert.Equal(1, completed);
            Assert.Equal("7", manager.GetFormattedText("Hexa", 7, null));
        }

        [Fact]
        public void StringsComeFromTheEnglishTable()
        {
            using (RunningDtm dtm = new RunningDtm(online: false))
            {
                // A known key gives its English text; LBL_NONE comes back as the key itself.
                Assert.Equal("Switch point", dtm.Device.ResourceProvider.GetString("LBL_SWITCH_POINT"));
                Assert.Equal("LBL_NONE", dtm.Device.ResourceProvider.GetString("LBL_NONE"));
            }
        }
    }
}
