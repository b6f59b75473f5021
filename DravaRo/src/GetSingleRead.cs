/*
 * Triggers a single card read and returns the card as hex, with a long wait time of 12000 and one
 * try.
 */
namespace DravaRo
{
    public class GetSingleRead : WriteFlow
    {
        public GetSingleRead()
        {
            Output = new DeviceOutput(CommandType.GET_SINGLE_READ, new byte[] { 0x0d });
            WaitTime = 12000;
            TryCount = 1;
        }
        /// <summary>
        /// 用于检测读卡设备是否读取到感应卡
        /// </summary>
        public bool IsSuccessButNotReadCard => Card == "0000000000";

        /// <summary>
        /// 感应卡内容
        /// </summary>
        public string Card
        {
            get
            {
                // Five data bytes are required, giving ten hex digits. A failed check gives an
                // empty Card, which is never the ten-zero value tested above.
                if (!Check(5))
                {
                    return "";
                }
                return ByteConverter.ByteToHexString(Input.Data, "");
            }
        }
    }

}
