/*
 * Drives the shared device manager against the reader on the serial port, covering discovery,
 * wake-up failure, config bounds, caller validation, listener callbacks and a replacement comm
 * service. The class acts as its own listener, recording writing-state changes in heard, and as
 * its own comm service, answering every write with one fixed frame. After each test the base class
 * resets the config and disposes the reader.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using DravaRo;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The serial link to the reader.
    /// </summary>
    public class ReaderLinkTests : ReaderTest, ISerialPortStateChangedListener, IDeviceCommService
    {
        /// <summary>
        /// Filled only while this test is registered through AddListener, in notification order.
        /// </summary>
        readonly List<bool> heard = new List<bool>();

        void ISerialPortStateChangedListener.OnPortWrittingStateChanged(bool isWrite) => heard.Add(isWrite);

        /// <summary>
        /// Ignores any connection and fills the flow from one fixed reply, so the result depends
        /// only on that frame.
        /// </summary>
        Task<T> IDeviceCommService.WriteAsync<T>(T flow)
        {
            flow.SetReceiveHexString("EB 34 05 12 34 56 78 9A D2");
            return Task.FromResult(flow);
        }

        [Fact]
        public async Task WriteFindsAndWakesTheReader()
        {
            var flow = await Manager.WriteAsync(new GetDeviceID());
            Assert.True(flow.Check(5));
            flow.CheckWithThrow(5);
            Assert.Equal("通信成功", flow.ResultText);
            Assert.Equal("1000000001", flow.DeviceID);
        }

        [Fact]
        public void NothingAnsweringOnThePortIsNoDevice()
        {
            // With the reader silent and the port closed, the manager finds no device at all, so
            // the result is NO_DEVICE rather than a wake-up failure.
            Reader.Silent = true;
            Manager.CloseDevicePort();
            var flow = Manager.Write(new TestLed { TryCount = 1 });
            Assert.Equal(WriteResult.NO_DEVICE, flow.Result);
            Assert.Equal("未找到巡检设备", flow.ResultText);
            Assert.Throws<WriteFlowException>(() => flow.CheckOrThrow());
        }

        [Fact]
        public void ReaderThatStopsAnsweringFailsToWake()
        {
            Manager.SetDeviceConfig(new ObviriaDeviceConfig { ConnectTime = 200 });
            // This first successful write leaves the port open, so the later silent write fails at
            // wake-up instead of reporting no device.
            Assert.Equal(WriteResult.SUCCESS, Manager.Write(new TestLed()).Result);
            Reader.Silent = true;
            Thread.Sleep(2100);
            var flow = Manager.Write(new TestLed { TryCount = 1 });
            Assert.Equal(WriteResult.WAKE_UP_FAILED, flow.Result);
            Assert.Equal("巡检机未响应", flow.ResultText);
        }

        [Fact]
        public void ConnectTimeOutOfRangeIsRejected()
        {
            var config = new ObviriaDeviceConfig { ConnectTime = 200 };
            Manager.SetDeviceConfig(config);
            // The test treats 200 and 10000 as inclusive bounds, and a rejected config must not
            // replace the current one.
            Assert.ThrowsAny<Exception>(() => Manager.SetDeviceConfig(new ObviriaDeviceConfig { ConnectTime = 199 }));
            Assert.ThrowsAny<Exception>(() => Manager.SetDeviceConfig(new ObviriaDeviceConfig { ConnectTime = 10001 }));
            Assert.Same(config, Manager.DeviceConfig);
            Manager.SetDeviceConfig(new ObviriaDeviceConfig { ConnectTime = 10000, BautRate = 19200 });
            Assert.Equal(WriteResult.SUCCESS, Manager.Write(new TestLed()).Result);
        }

        [Fact]
        public void CallerJudgesTheReaderOnce()
        {
            ObviriaDeviceInfo seen = null;
            // A validator that throws must surface its exception from Write and still leave
            // IsWritting false.
            Manager.SetDeviceConfig(new ObviriaDeviceConfig { IsDeviceValidFun = info => throw new InvalidOperationException() });
            Manager.CloseDevicePort();
            Assert.Throws<InvalidOperationException>(() => Manager.Write(new TestLed()));
            Assert.False(Manager.IsWritting);
            // The assignment records the info, and the comparison is false for any non-null info,
            // so the reader is judged invalid and Write returns WRONG.
            Manager.SetDeviceConfig(new ObviriaDeviceConfig { IsDeviceValidFun = info => (seen = info) == null });
            Manager.CloseDevicePort();
            Assert.Equal(WriteResult.WRONG, Manager.Write(new TestLed { TryCount = 1 }).Result);
            Assert.Equal(("1000000001", "XG-200", "V2.0"), (seen.Number, seen.Type, seen.Version));
            Manager.SetDeviceConfig(new ObviriaDeviceConfig { IsDeviceValidFun = info => info.Number == "1000000001" });
            Assert.Equal(WriteResult.SUCCESS, Manager.Write(new TestLed()).Result);
        }

        [Fact]
        public void ListenersHearWritingStartAndStop()
        {
            Manager.AddListener(this);
            Manager.Write(new TestLed());
            Manager.RemoveListener(this);
            Manager.Write(new TestLed());
            // Only the first write was heard, with true at its start and false at its end.
            Assert.Equal(new[] { true, false }, heard);
            Assert.False(Manager.IsWritting);
            Manager.CloseDevicePort();
            Assert.Equal(WriteResult.SUCCESS, Manager.Write(new TestBuzzer()).Result);
        }

        [Fact]
        public async Task CommServiceTakesAllTraffic()
        {
            Reader.Silent = true;
            Manager.CloseDevicePort();
            // The service replaces the port: with the reader silent and the port closed, the ID
            // comes from the frame the service returns.
            Manager.SetDeviceConfig(new ObviriaDeviceConfig { DeviceCommService = this });
            var flow = await Manager.WriteAsync(new GetDeviceID());
            Assert.Equal("123456789A", flow.DeviceID);
        }
    }
}
