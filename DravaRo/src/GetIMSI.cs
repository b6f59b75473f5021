namespace DravaRo
{
    /// <summary>
    /// Reads the IMSI and decodes the 32-byte reply as ASCII text.
    /// </summary>
    public class GetIMSI : WriteFlow
    {
        public GetIMSI()
        {
            Output = new DeviceOutput(CommandType.GET_IMSI, new byte[] { 0x0a, 0x0b });
        }

        public string IMSI
        {
            get
            {
                // Exactly 32 data bytes are required. A mismatch sets Result to WRONG and gives an
                // empty string.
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
