/*
 * Builds a SET_PATROLLER_INFO command whose payload is the index byte, then the card bytes from
 * ByteConverter.GetCardBytes, then the name bytes from ByteConverter.GetNameBytes.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;

namespace DravaRo
{
    public class SetEmployeeInfo : WriteFlow
    {
        public SetEmployeeInfo(int index,string card,string name)
        {
            if (index < 0)
                throw new Exception("人员序号不能小于0");
            if (card == null)
                throw new Exception("卡号不能为NULL");
            if (!Regex.IsMatch(card, "^[0-9A-Fa-f]+$"))
                throw new Exception("请输入正确的16进制卡号");
            // Hex digits of either case pass the check, and the card is uppercased before
            // conversion, so "ab12" and "AB12" reach GetCardBytes as the same text.
            card = card.ToUpper();
            byte[] indexBytes = new byte[] { (byte)index };
            byte[] cardBytes = ByteConverter.GetCardBytes(card);
            byte[] nameBytes = ByteConverter.GetNameBytes(name);
            byte[] data = indexBytes.Concat(cardBytes).Concat(nameBytes).ToArray();
            this.Output = new DeviceOutput(CommandType.SET_PATROLLER_INFO, data);
        }
    }
}
