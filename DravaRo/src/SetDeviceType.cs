/*
 * Builds a SET_DEVICE_TYPE command from the type text encoded through ByteConverter.GbkToBytes
 * with length 16, and rejects null.
 */
using System;

namespace DravaRo
{
    public class SetDeviceType : WriteFlow
    {
        public SetDeviceType(string type)
        {
            if (type == null)
                throw new Exception("型号不能为NULL");
            byte[] data = ByteConverter.GbkToBytes(type, 16);
            this.Output = new DeviceOutput(CommandType.SET_DEVICE_TYPE, data);
        }
    }
}
