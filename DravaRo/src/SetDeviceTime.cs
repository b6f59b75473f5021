/*
 * Builds a SET_DEVICE_TIME command from the bytes of ByteConverter.GetTimeOfSecond followed by one
 * weekday byte.
 */
using System;
using System.Linq;

namespace DravaRo
{
    public class SetDeviceTime : WriteFlow
    {
        public SetDeviceTime(DateTime time)
        {
            byte[] bytes = ByteConverter.GetTimeOfSecond(time);
            // DayOfWeek numbers Sunday as 0, so Sunday is sent as 7 and Monday to Saturday stay 1
            // to 6.
            byte week = time.DayOfWeek == 0 ? (byte)7 : (byte)time.DayOfWeek;
            byte[] extraData = new byte[] { week };
            byte[] data = bytes.Concat(extraData).ToArray();
            this.Output = new DeviceOutput(CommandType.SET_DEVICE_TIME, data);
        }
    }
}
