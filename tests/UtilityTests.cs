/*
 * Unit tests that pin down the shared helper classes by feeding fixed inputs to each helper and
 * asserting the exact result. They cover protocol-family mapping, enum descriptions, the Boolean
 * expression parser, serialization and cloning, value comparison and range checks, the
 * NamedProperties and DeviceIdentity text formats, float formatting, data-type mapping and
 * date-part formatting. Each test builds its own objects, so the tests share no state and can run
 * in any order.
 */
using System.Collections.Generic;
using uDPI.Common;
using uDPI.Formatters;
using uDPI.Util;
using uDTM.Common;
using uDTM.Common.DataContracts;
using uDTM.Common.Utils;
using Xunit;
using DataType = uDPI.DataTypes.DataType;

namespace DeviceSD3.Tests
{
    public class UtilityTests
    {
        /// <summary>
        /// Each specific bus variant must map to its protocol family, so Hart_RS485 maps to Hart
        /// and Profibus_DPV0 maps to Profibus.
        /// </summary>
        [Theory]
        [InlineData(BusProtocols.Hart_RS485, Protocols.Hart)]
        [InlineData(BusProtocols.FF_HSE, Protocols.FF)]
        [InlineData(BusProtocols.Profibus_DPV0, Protocols.Profibus)]
        [InlineData(BusProtocols.EtherNetIp, Protocols.EthernetIp)]
        [InlineData(BusProtocols.ISA100_11a, Protocols.Isa100)]
        public void ProtocolUtilityGivesTheBusFamily(BusProtocols bus, Protocols expected)
        {
            Assert.Equal(expected, ProtocolUtility.GetProtocol(bus));
        }

        /// <summary>
        /// Both EnumUtility classes must return the same description for FF_H1, and
        /// GetEnumFromDescription must turn that string back into FF_H1.
        /// </summary>
        [Fact]
        public void EnumUtilitiesReadAndReverseTheDescription()
        {
            const string ffH1 = "036D1691-387B-11D4-86E1-00E0987270B9";
            Assert.Equal(ffH1, uDTM.Common.EnumUtility.GetEnumDescription(BusProtocols.FF_H1));
            Assert.Equal(ffH1, uDPI.Util.EnumUtility.GetEnumDescription(BusProtocols.FF_H1));
            Assert.Equal("Hart", uDPI.Util.EnumUtility.GetEnumDescription(Protocols.Hart));
            Assert.Equal(BusProtocols.FF_H1, uDTM.Common.EnumUtility.GetEnumFromDescription(ffH1, typeof(BusProtocols)));
        }

        /// <summary>
        /// The expected prefix strings show the precedence. Not binds tightest, then And, then Or,
        /// so "A And B Or C" becomes Or(And(A,B),C). Chained Ands group from the left, so "B And C
        /// And D" becomes "And And B C D".
        /// </summary>
        [Theory]
        [InlineData("A And B Or C", "Or And A B C")]
        [InlineData("(A Or B) And C", "And Or A B C")]
        [InlineData("Not A And B", "And Not A B")]
        [InlineData("A Or B And C And D", "Or A And And B C D")]
        [InlineData("A Or Not B And C", "Or A And Not B C")]
        [InlineData("A And Not Not B", "And A Not Not B")]
        public void ExpressionParserGivesThePrefixForm(string expression, string prefix)
        {
            Assert.Equal(prefix, string.Join(" ", new ExpressionParser(expression).PrefixArray));
        }

        /// <summary>
        /// Each value goes through serialization or cloning and is then compared field by field
        /// with what was put in. NamedProperties must survive a serialize and deserialize round
        /// trip and still print as its source string.
        /// </summary>
        [Fact]
        public void SerializerAndObjectCopierRoundTripAValue()
        {
            WriteSpecifier write = Serializer<WriteSpecifier>.Deserialize(
                Serializer<WriteSpecifier>.Serialize(new WriteSpecifier { Name = "PV", Value = 12.5 }));
            Assert.Equal("PV", write.Name);
            Assert.Equal(12.5, write.Value);
            ReadResult read = ObjectCopier.Clone(new ReadResult { Name = "PV", Value = "7", StatusCode = StatusCode.Uncertain });
            Assert.Equal("7", read.Value);
            Assert.Equal(StatusCode.Uncertain, read.StatusCode);
            NamedProperties properties = Serializer<NamedProperties>.Deserialize(
                Serializer<NamedProperties>.Serialize(NamedProperties.Split("PORT=COM1;ADDRESS=3;")));
            Assert.Equal("PORT=COM1;ADDRESS=3;", properties.ToString());
        }

        /// <summary>
        /// Values are compared as the named type, not as text, so "1.5" equals "1.50", "007" equals
        /// "7" and "1" equals "True". By these cases a smaller left value gives 1 and a larger one
        /// gives -1.
        /// </summary>
        [Theory]
        [InlineData("Float", "1.5", "1.50", 0)]
        [InlineData("Double", "2", "3", 1)]
        [InlineData("Float", "3", "2.5", -1)]
        [InlineData("Double", "3", "2", -1)]
        [InlineData("UInt16", "007", "7", 0)]
        [InlineData("Bool", "1", "True", 0)]
        public void ValueComparerComparesByDataType(string dataType, string left, string right, int expected)
        {
            Assert.Equal(expected, new ValueComparer(dataType, null).Comapre(left, right));
        }

        /// <summary>
        /// A value of 0 is out of range when the lower bound is 1, even with no upper bound. With
        /// no lower bound, 99 passes against an upper bound of 100.
        /// </summary>
        [Theory]
        [InlineData(5L, "1", "10", true)]
        [InlineData(11L, "1", "10", false)]
        [InlineData(0L, "1", null, false)]
        [InlineData(99L, null, "100", true)]
        public void ValueComparerChecksTheRange(long value, string lower, string upper, bool expected)
        {
            Assert.Equal(expected, ValueComparer.IsValueWithInRange(value, lower, upper));
        }

        /// <summary>
        /// A missing key read as an integer gives -1. In ToList the entry "3-5" expands to 3, 4 and
        /// 5, with both ends included.
        /// </summary>
        [Fact]
        public void NamedPropertiesSplitReadAndWriteBack()
        {
            NamedProperties properties = NamedProperties.Split("PORT=COM1;ADDRESS=3;");
            Assert.Equal("COM1", properties.GetValueAsString("PORT"));
            Assert.Equal(3, properties.GetAsInteger("ADDRESS"));
            Assert.Equal(-1, properties.GetAsInteger("BAUDRATE"));
            Assert.Equal("PORT=COM1;ADDRESS=3;", properties.ToString());
            Assert.Equal(new List<int> { 1, 3, 4, 5 }, NamedProperties.ToList("[1, 3-5]"));
        }

        /// <summary>
        /// Text shows the address padded to three digits, the tag and the type code. UID must
        /// survive a ToString and Split round trip.
        /// </summary>
        [Fact]
        public void DeviceIdentitySplitReadAndWriteBack()
        {
            DeviceIdentity identity = DeviceIdentity.Split("ADDRESS=5;DEVICE_TAG=FT-101;DEVICE_TYPE_CODE=57985;VENDOR=38;ISSUPPORTED=True");
            Assert.Equal(38, identity.VendorCode);
            Assert.True(identity.IsSupported);
            Assert.Equal("005: FT-101, 57985", identity.Text);
            Assert.Equal(identity.UID, DeviceIdentity.Split(DeviceIdentity.ToString(identity)).UID);
        }

        /// <summary>
        /// A value too small for the format, such as 0.0000001 with "0.00", switches to exponent
        /// notation. Non-numeric input such as "n/a" comes back unchanged.
        /// </summary>
        [Theory]
        [InlineData(12.3456, "0.00", "12.35")]
        [InlineData(0.00005, "0.00000", "0.00005")]
        [InlineData(0.0000001, "0.00", "1.000000000e-007")]
        [InlineData("n/a", "0.00", "n/a")]
        public void FormatFloatFormatsDeviceValues(object value, string format, string expected)
        {
            Assert.Equal(expected, DPIUtility.FormatFloat(value, format, null));
        }

        /// <summary>
        /// Sized types fold into a broader type, so Int24 maps to Int and UInt64 to UnsignedInt.
        /// Packed maps to String, and Enum maps to NotDefined.
        /// </summary>
        [Theory]
        [InlineData("Bit", DataType.Bool)]
        [InlineData("Byte", DataType.Byte)]
        [InlineData("TimeValue", DataType.Time)]
        [InlineData("Double", DataType.Double)]
        [InlineData("Float", DataType.Float)]
        [InlineData("Int24", DataType.Int)]
        [InlineData("UInt64", DataType.UnsignedInt)]
        [InlineData("Packed", DataType.String)]
        [InlineData("Enum", DataType.NotDefined)]
        public void GetDataTypeMapsTheConfiguredType(string dataType, DataType expected)
        {
            Assert.Equal(expected, DPIUtility.GetDataType(dataType));
        }

        /// <summary>
        /// Day 0 and month 13 both come back as 1. Year 119 becomes 2019, which is 119 plus 1900.
        /// </summary>
        [Fact]
        public void DeviceDateTimeFormatterReadsDayMonthAndYear()
        {
            DeviceDateTimeFormatter formatter = new DeviceDateTimeFormatter();
            Assert.Equal(new[] { 1, 15, 1, 7, 2019 }, new[] { formatter.DayFormatter("0"), formatter.DayFormatter(15),
                formatter.MonthFormatter(13), formatter.MonthFormatter("7"), formatter.YearFormatter(119) });
        }
    }
}
