using System.Linq;

namespace DravaRo
{
    /// <summary>
    /// Reads one patrol place of a route. The 37-byte reply holds a 5-byte card followed by a
    /// 32-byte GBK name.
    /// </summary>
    public class GetPlaceInfo : WriteFlow
    {
        /// <summary>
        /// v2巡检点信息
        /// </summary>
        /// <param name="placeIndex"></param>
        public GetPlaceInfo(int routeIndex, int placeIndex)
        {
            // Both indexes are cast to single bytes, so values above 255 wrap.
            Output = new DeviceOutput(CommandType.GET_PLACE_INFO, new byte[] { (byte)routeIndex, (byte)placeIndex});
        }

        public string Card
        {
            get
            {
                // A failed check gives null, the same as in Name.
                if (!Check(37)) {
                    return null;
                }
                byte[] card = Input.Data.Take(5).ToArray();
                return ByteConverter.ByteToHexString(card, "");
            }
        }

        public string Name
        {
            get
            {
                if (!Check(37))
                {
                    return null;
                }
                // The name takes data bytes 5 to 36, after the card.
                byte[] name = Input.Data.Skip(5).Take(32).ToArray();
                //巡检机底层的显示的字符编码不稳定
                return ByteConverter.ByteToGbk(name);
            }
        }
    }
}
