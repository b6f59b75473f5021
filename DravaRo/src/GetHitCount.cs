/*
 * Reads the hit counter from a 2-byte big-endian reply.
 */
namespace DravaRo
{
    public class GetHitCount : WriteFlow
    {
        public GetHitCount()
        {
            Output = new DeviceOutput(CommandType.GET_HIT_COUNT, new byte[] { 0x0d, 0x0d });
        }
        /// <summary>
        /// 底层采集计数
        /// </summary>
        public int Count
        {
            get
            {
                if (!Check(2))
                {
                    return -1;
                }
                // Bytes 01 02 give 258. A failed check returns -1.
                return Input.Data[0] * 256 + Input.Data[1];
            }
            private set {}
        }
    }
}
