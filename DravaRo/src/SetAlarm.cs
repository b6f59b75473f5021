/*
 * Builds a SET_ALARM command whose three payload bytes are the alarm index, the hour and the
 * minute of the given time.
 */
using System;

namespace DravaRo
{
    public class SetAlarm: WriteFlow
    {
        public SetAlarm(int index, TimeSpan timeSpan)
        {
            if (index < 0)
                throw new Exception("闹钟序号不能小于0");
            this.Output = new DeviceOutput(CommandType.SET_ALARM, new byte[] { (byte)index, (byte)timeSpan.Hours, (byte)timeSpan.Minutes });
        }
    }
}
