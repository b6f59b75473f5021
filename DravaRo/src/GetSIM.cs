/*
 * Reads the SIM value and decodes the 32-byte reply as ASCII text.
 */
namespace DravaRo
{
    public class GetSIM : WriteFlow
    {
        public GetSIM()
        {
            Output = new DeviceOutput(CommandType.GET_SIM, new byte[] { 0x0a, 0x0b });
        }

        public string SIM
        {
            get
            {
                // Exactly 32 data bytes are required. Otherwise Result becomes WRONG and the value
                // is empty.
                if (Check(32))
                {
                    //回传的数据实际上就是 ASCII编码的16进制字节数组
                    return ByteConverter.ToASCIIString(Input.Data);
                }
                return "";
            }
            private set { }
        }
    }

}
