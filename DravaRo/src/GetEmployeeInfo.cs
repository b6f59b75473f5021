using System.Linq;

namespace DravaRo
{
    /// <summary>
    /// Reads one employee entry by index. The reply's 15 data bytes hold a 5-byte card and a
    /// 10-byte GBK name.
    /// </summary>
    public class GetEmployeeInfo : WriteFlow
    {
        public GetEmployeeInfo(int index)
        {
            // The index is cast to a byte, so values above 255 wrap; for example, 256 is sent as
            // 0.
            Output = new DeviceOutput(CommandType.GET_PATROLLER_INFO, new byte[] { (byte)index, 0x03 });
        }

        public string Card
        {
            get
            {
                // A failed check gives null rather than an empty string, and the same holds for
                // Name.
                if (!Check(15))
                {
                    return null;
                }
                byte[] card = Input.Data.Take(5).ToArray();
                return ByteConverter.ByteToHexString(card,"");
            }
        }

        public string Name
        {
            get
            {
                if (!Check(15))
                {
                    return null;
                }
                // The name occupies data bytes 5 to 14, after the card.
                byte[] name = Input.Data.Skip(5).Take(10).ToArray();
                return ByteConverter.ByteToGbk(name);
            }
        }

    }
}
