using System.Linq;

namespace DravaRo
{
    /// <summary>
    /// Reads the IMEI and a signal value from one 32-byte reply. IMEI and CSQ each check that reply
    /// separately.
    /// </summary>
    public class GetIMEI : WriteFlow
    {
        public GetIMEI()
        {
            Output = new DeviceOutput(CommandType.GET_IMEI, new byte[] { 0x0E, 0x0D });
        }

        public string IMEI
        {
            get
            {
                // Needs 32 bytes; the first 31 are ASCII text, the last is the signal.
                if (Check(32))
                {
                    //回传的数据实际上就是 ASCII编码的16进制字节数组
                    return ByteConverter.ToASCIIString(Input.Data.Take(31).ToArray());
                }
                return "";
            }
        }

        /// <summary>
        /// The signal value is the raw last byte, from 0 to 255, and -1 means the check failed.
        /// </summary>
        public int CSQ
        {
            get
            {
                if (Check(32))
                {
                    // Index 31 is the byte excluded from the IMEI text.
                    return Input.Data[31];
                }
                return -1;
            }
        }
    }

}
