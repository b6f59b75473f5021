using System;

namespace DravaRo
{
    /// <summary>
    /// Reads the firmware version and decodes the 8-byte reply as GBK text.
    /// </summary>
    public class GetDeviceVersion : WriteFlow
    {
        public GetDeviceVersion()
        {
            Output = new DeviceOutput(CommandType.GET_DEVICE_VERSION, new byte[] { 0x0a, 0x0b });
        }

        //固件版本
        public string Version
        {
            get
            {
                // Exactly 8 data bytes are required. Otherwise Result becomes WRONG and the
                // version is empty.
                if (Check(8))
                {
                    //回传的数据实际上就是 GBK编码的字符串
                    return ByteConverter.ByteToGbk(Input.Data);
                }
                return "";
            }
            private set { }
        }
    }

}
