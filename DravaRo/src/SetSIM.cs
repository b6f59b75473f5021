/*
 * Builds a SET_SIM command from a number of exactly 20 characters as ASCII with length 32; null
 * and every other length throw.
 */
using System;

namespace DravaRo
{
    public class SetSIM :WriteFlow
    {
        public SetSIM(string number)
        {
            if (number?.Length!=20)
                throw new Exception("请输入20位ICCID");
            this.Output = new DeviceOutput(CommandType.SET_SIM, ByteConverter.ToASCIIBytes(number,32));
        }
    }
}
