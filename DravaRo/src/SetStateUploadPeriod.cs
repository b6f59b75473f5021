/*
 * Builds a SET_STATE_UPLOAD_PERIOD command of the period as two bytes, high byte first, then a
 * constant 10.
 */
using System;

namespace DravaRo
{
    public class SetStateUploadPeriod : WriteFlow
    {
        public SetStateUploadPeriod(int periodSecond)
        {
            if (periodSecond < 1)
                throw new Exception("时间间隔不能小于1");
            // For example, 3600 seconds is 0x0E10 and is sent as 0x0E then 0x10.
            this.Output = new DeviceOutput(CommandType.SET_STATE_UPLOAD_PERIOD, new byte[] { (byte)(periodSecond >> 8), (byte)(periodSecond), 10 });
        }
    }
}
