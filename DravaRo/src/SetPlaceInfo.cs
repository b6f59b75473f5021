/*
 * Builds a SET_PLACE_INFO command whose payload is the route index byte, the place order byte, the
 * card bytes and the place name bytes, in that order.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;

namespace DravaRo
{
    public class SetPlaceInfo : WriteFlow
    {
        public SetPlaceInfo(int routeIndex,int placeOrder, string card, string name)
        {
            if (routeIndex<0)
                throw new Exception("路线序号不能小于0");
            if (placeOrder < 0)
                throw new Exception("地点序号不能小于0");
            if (card == null)
                throw new Exception("卡号不能为NULL");
            // Hex digits of either case pass, and the card is uppercased before GetCardBytes, so
            // mixed-case input gives the same text as uppercase.
            if(!Regex.IsMatch(card, "^[0-9A-Fa-f]+$"))
                throw new Exception("请输入正确的16进制卡号");
            card = card.ToUpper();
            byte[] routeBytes = new byte[] { (byte)routeIndex };
            byte[] placeOrderBytes = new byte[] { (byte)placeOrder };
            byte[] cardBytes = ByteConverter.GetCardBytes(card);
            // Place names are converted by GetPlaceBytes and not by the GetNameBytes used for
            // employee names.
            byte[] nameBytes = ByteConverter.GetPlaceBytes(name);
            byte[] data = routeBytes.Concat(placeOrderBytes).Concat(cardBytes).Concat(nameBytes).ToArray();
            this.Output = new DeviceOutput(CommandType.SET_PLACE_INFO, data);
        }
    }
}
