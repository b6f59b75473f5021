/*
 * Wraps one serial port together with the time it was last written to and a flag for whether its
 * identity has been accepted. The manager treats the device as awake for 2000 ms after each send
 * and skips the wake-up handshake inside that window. The validity flag lets the identity check
 * run once for each instance.
 */
using System;
using System.IO.Ports;

namespace DravaRo
{
    /// <summary>
    /// 设备，每次执行写操作前，都需要先检查设备是否在线
    /// </summary>
    class ObviriaDevice
    {
        /// <summary>
        /// 串口
        /// </summary>
        public SerialPort SerialPort { get; set; }
        /// <summary>
        /// 设备最后一次通信时间，用于判断设备是否处于唤醒状态
        /// </summary>
        public DateTime LastCommTime { get; private set; }
        /// <summary>
        /// 设备是否处于唤醒状态
        /// 当前时间在最后一次通信时间之后的2000毫秒之内，即认为设备处于唤醒状态
        /// </summary>
        public bool IsWakeUp
        {
            // LastCommTime starts at DateTime.MinValue, so a new device reads as asleep until
            // UpdateCommTime is first called.
            get { return (DateTime.Now.Subtract(this.LastCommTime)).TotalMilliseconds <= 2000; }
        }
        /// <summary>
        /// 设备是否有效
        /// </summary>
        public bool IsValid { get; set; }

        public ObviriaDevice(SerialPort serialPort)
        {
            this.SerialPort = serialPort??throw new ArgumentNullException("serialPort");

        }
        /// <summary>
        /// 更新最后通信时间
        /// </summary>
        public void UpdateCommTime()
        {
            this.LastCommTime = DateTime.Now;
        }
    }
}
