/*
 * Reads the device clock. DeviceTime decodes the first six data bytes at seconds resolution.
 * Version 2 devices send one extra byte, which Week turns into a day of the week.
 */
using System;
using System.Linq;

namespace DravaRo
{
    public class GetDeviceTime : WriteFlow
    {
        public GetDeviceTime()
        {
            Output = new DeviceOutput(CommandType.GET_DEVICE_TIME);
        }

        public DateTime DeviceTime
        {
            get
            {
                // Version 2 replies carry 7 bytes, with the extra day byte at the end. A wrong
                // length throws instead of returning a value.
                var dataLength = ObviriaDeviceManager.Instance.IsVersion2 ? 7 : 6;
                if (!Check(dataLength))
                    throw new Exception("错误的数据");
                // Only the first six bytes form the time, so the version 2 day byte is ignored
                // here.
                byte[] time = Input.Data.Take(6).ToArray();
                return ByteConverter.GetTimeOfSecond(time);
            }
        }

        public DayOfWeek Week
        {
            get
            {
                // Week does not call Check, so DeviceTime should be read first to validate the
                // reply.
                if (!ObviriaDeviceManager.Instance.IsVersion2) throw new NotSupportedException();
                int intValue = Input.Data[6];
                // The device sends 7 for Sunday, while DayOfWeek.Sunday is 0. Values 1 to 6 cast
                // directly to Monday through Saturday.
                if (intValue == 7)
                {
                    return DayOfWeek.Sunday;
                }
                return (DayOfWeek) intValue;
            }
        }
    }
}
