/*
 * Decodes and encodes single frames with no port: parsing a raw reply into its flow type, filling
 * a flow from a hex string, building an outgoing frame, and turning a bad reply into an exception.
 */
using System;
using DravaRo;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Frames decoded offline, no serial port.
    /// </summary>
    public class WriteFlowTests
    {
        [Fact]
        public void ParseToWriteFlowDecodesAnyKnownReply()
        {
            var flow = Convert.FromHexString("EB3405123456789AD2").ParseToWriteFlow();
            Assert.Equal("123456789A", Assert.IsType<GetDeviceID>(flow).DeviceID);
            // Changing only the last byte, or only the second byte, makes the frame unrecognised
            // and the result null.
            Assert.Null(Convert.FromHexString("EB3405123456789AD3").ParseToWriteFlow());
            Assert.Null(Convert.FromHexString("EB0005123456789A9E").ParseToWriteFlow());
        }

        [Fact]
        public void SetReceiveHexStringDecodesCardRecord()
        {
            var record = new GetCardRecord(3);
            // A non-hex digit makes SetReceiveHexString return false rather than throw.
            Assert.False(record.SetReceiveHexString("EB 38 0G"));
            Assert.True(record.SetReceiveHexString("EB 38 0B 26 12 14 08 30 05 00 12 AB CD EF 30"));
            Assert.Equal("0012ABCDEF", record.Card);
            Assert.Equal(new DateTime(2026, 12, 14, 8, 30, 5), record.Time);
        }

        [Fact]
        public void OutputOfSetDeviceTimeIsBcdWithWeekday()
        {
            // 2026-12-13 is a Sunday, sent as weekday 7.
            Assert.Equal("EBA3072612130830050724", new SetDeviceTime(new DateTime(2026, 12, 13, 8, 30, 5)).GetOutputHexString());
        }

        [Fact]
        public void CheckOrThrowCarriesTheResult()
        {
            var type = new GetDeviceType();
            Assert.True(type.SetReceiveHexString("EB 61 02 41 42 D1"));
            // The two-byte reply decodes, but CheckOrThrow(16) rejects it and throws with WRONG as
            // its result.
            var ex = Assert.Throws<WriteFlowException>(() => type.CheckOrThrow(16));
            Assert.Equal(WriteResult.WRONG, ex.WriteFlowResult);
            Assert.Equal("数据异常", ex.Message);
        }
    }
}
