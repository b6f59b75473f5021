/*
 * Builds a SET_PATROLLER_COUNT command of the count byte followed by a constant 8, and rejects
 * negative counts.
 */
using System;

namespace DravaRo
{
    public class SetEmployeeCount : WriteFlow
    {
        public SetEmployeeCount(int count)
        {
            if (count < 0)
                throw new Exception("人员数量不能小于0");
            this.Output = new DeviceOutput(CommandType.SET_PATROLLER_COUNT, new byte[] { (byte)count, 8 });
        }
    }
}
