namespace DravaRo
{
    /// <summary>
    /// Reads the ICCID and decodes the 32-byte reply as ASCII text.
    /// </summary>
    public class GetICCID : WriteFlow
    {
        public GetICCID()
        {
            Output = new DeviceOutput(CommandType.GET_ICCID, new byte[] { 0x0a, 0x0b });
        }

        public string ICCID
        {
            get
            {
                // Exactly 32 data bytes are required. Otherwise Result becomes WRONG and an empty
                // string is returned.
                if (Check(32))
                {
                    //回传的数据实际上就是 ASCII编码的16进制字节数组
                    return ByteConverter.ToASCIIString(Input.Data);
                }
                return "";
            }
        }
    }

}
