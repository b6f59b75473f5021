/*
 * Reads how many patrol places belong to one route, from a one-byte reply.
 */
namespace DravaRo
{
    public class GetPlaceCount : WriteFlow
    {
        /// <summary>
        /// V2设备参数，需要指定线路下标; v2设备读取的巡检点个数是属于对应线路的
        /// </summary>
        public GetPlaceCount(int routeIndex)
        {
            // The route index is cast to a byte, so values above 255 wrap.
            Output = new DeviceOutput(CommandType.GET_PLACE_COUNT, new byte[] { (byte)routeIndex, 0x0b });
        }

        public int Count
        {
            get
            {
                // A failed check or the byte 0xff gives -1, which limits valid counts to 0 through
                // 254.
                if (!Check(1) || Input.Data[0] == 0xff)
                {
                    return -1;
                }
                return Input.Data[0];
            }

        }
    }
}
