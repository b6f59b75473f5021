/*
 * Reads the device ID and returns all the reply data bytes as an unseparated hex string.
 */
namespace DravaRo
{
    public class GetDeviceID : WriteFlow
    {
        public GetDeviceID()
        {
            Output = new DeviceOutput(CommandType.GET_DEVICE_ID, new byte[] { 0x00, 0x04 });
        }

        public string DeviceID
        {
            get
            {
                // Check gets no length here, so a reply of any data length is accepted, provided
                // Result is SUCCESS.
                if (Check())
                {
                    //回传的数据实际上就是 BCD编码的16进制字节数组
                    return ByteConverter.ByteToHexString(Input.Data, "");
                }
                return "";
            }
        }
    }

}
