using System;

namespace DravaRo
{
    /// <summary>
    /// Reads the device type and decodes the 16-byte reply as GBK text.
    /// </summary>
    public class GetDeviceType : WriteFlow
    {
        public GetDeviceType()
        {
            Output = new DeviceOutput(CommandType.GET_DEVICE_TYPE, new byte[] { 0x05, 0x01 });
        }

        public string Type
        {
            get
            {
                // Exactly 16 data bytes are required. A mismatch marks the flow WRONG and gives an
                // empty string.
                if (Check(16))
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
