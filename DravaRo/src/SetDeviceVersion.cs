/*
 * Builds a SET_DEVICE_VERSION command from the version text encoded through
 * ByteConverter.GbkToBytes with length 8, and rejects null.
 */
using System;

namespace DravaRo
{
    public class SetDeviceVersion : WriteFlow
    {
        public SetDeviceVersion(string version)
        {
            if (version == null)
                throw new Exception("版本号不能为NULL");
            byte[] data = ByteConverter.GbkToBytes(version, 8);
            this.Output = new DeviceOutput(CommandType.SET_DEVICE_VERSION, data);
        }
    }
}
