/*
 * Reads the card record count, and at the same time records whether this device uses 4-byte or
 * 2-byte counters. GetCardRecord later builds its index field from that shared setting.
 */
namespace DravaRo
{
    public class GetCardCount : WriteFlow
    {
        public GetCardCount()
        {
            Output = new DeviceOutput(CommandType.GET_CARD_COUNT, new byte[] { 0x08, 0x08 });
        }

        /// <summary>
        /// 采集计数
        /// </summary>
        public int Count
        {
            get
            {
                // A 4-byte reply is read big-endian, so 00 00 01 02 gives 258. This also switches
                // the shared setting to 4-byte record indexes.
                if (Check(4))
                {
                    ObviriaDeviceManager.Instance.DeviceConfig.DeviceRecordCountByteLength = 4;
                    return Input.Data[0] * 256 * 256 * 256 + Input.Data[1] * 256 * 256 + Input.Data[2] * 256 + Input.Data[3];
                }
                else
                {
                    //由于查询采集记录数是机器启动的第一个指令，这里如果不做设置，那么后续会全直接认为通信失败。
                    Result = WriteResult.SUCCESS;
                    // The failed 4-byte Check set Result to WRONG, so Result is reset above before
                    // trying 2 bytes. For example, 01 02 gives 258. Any other length returns 0.
                    if (Check(2))
                    {
                        ObviriaDeviceManager.Instance.DeviceConfig.DeviceRecordCountByteLength = 2;
                        return Input.Data[0] * 256 + Input.Data[1];
                    }

                    return 0;
                }
            }
        }
    }
}
