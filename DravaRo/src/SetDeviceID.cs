/*
 * Builds a SET_DEVICE_ID command from a hex string that ByteConverter.HexStringToByte turns into
 * bytes.
 */
using System;
using System.Text.RegularExpressions;

namespace DravaRo
{
    public class SetDeviceID : WriteFlow
    {
        public SetDeviceID(string id)
        {
            if (id == null)
                throw new Exception("机号不能为NULL");
            // Only uppercase hex digits pass, so "0a" is rejected while "0A" is accepted.
            if (!Regex.IsMatch(id, "^[0-9A-F]+$"))
                throw new Exception("请输入正确的16进制机号");
            byte[] data = ByteConverter.HexStringToByte(id);
            this.Output = new DeviceOutput(CommandType.SET_DEVICE_ID, data);
        }
    }
}
