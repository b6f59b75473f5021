/*
 * Reads one stored card record by its index. GetCardRecord sends the index as 4 or 2 big-endian
 * bytes, following the width that GetCardCount stored, and decodes time and card according to the
 * device version. GetCardRecordDetail always sends 4 bytes and decodes a fixed layout. None of the
 * getters call Check, so they read Input directly.
 */
using System;
using System.Linq;

namespace DravaRo
{
    public class GetCardRecord : WriteFlow
    {
        /// <summary>
        /// 根据下标读取记录
        /// </summary>
        /// <param name="recordIndex"></param>
        public GetCardRecord(int recordIndex)
        {
            WaitTime = 500;
            TryCount = 6;
            // Index 300 is sent as 00 00 01 2c in the 4-byte form and as 01 2c in the 2-byte form,
            // each followed by the fixed trailing byte. Bits above the chosen width are dropped.
            if (ObviriaDeviceManager.Instance.DeviceConfig.DeviceRecordCountByteLength == 4)
                Output = new DeviceOutput(CommandType.GET_CARD_RECORD, new byte[] { (byte)(recordIndex >> 24), (byte)(recordIndex >> 16), (byte)(recordIndex >> 8), (byte)(recordIndex), 0x08 });
            else
                Output = new DeviceOutput(CommandType.GET_CARD_RECORD, new byte[] { (byte)(recordIndex >> 8), (byte)(recordIndex), 0x08 });
        }

        /// <summary>
        /// 采集记录时间
        /// </summary>
        public DateTime Time
        {
            get
            {
                // Version 2 stores a 6-byte time at seconds resolution. Otherwise the first 5
                // bytes are decoded at minute resolution.
                return ObviriaDeviceManager.Instance.IsVersion2 ? ByteConverter.GetTimeOfSecond(Input.Data.Take(6).ToArray()) : ByteConverter.GetTimeOfMinute(Input.Data.Take(5).ToArray());
            }
        }

        /// <summary>
        /// 采集设备所读取的卡号
        /// </summary>
        public string Card
        {
            get
            {
                // The card follows the time field: bytes 6 to 10 on version 2, and bytes 5 to 6
                // otherwise. It is rendered as unseparated hex.
                return ObviriaDeviceManager.Instance.IsVersion2 ? ByteConverter.ByteToHexString(Input.Data.Skip(6).Take(5).ToArray(), "") : ByteConverter.ByteToHexString(Input.Data.Skip(5).Take(2).ToArray(), "");
            }
        }
    }

    /// <summary>
    /// 获取打卡记录详细信息，仅2.0中有用
    /// </summary>
    public class GetCardRecordDetail : WriteFlow
    {
        /// <summary>
        /// 根据下标读取记录
        /// </summary>
        /// <param name="recordIndex"></param>
        public GetCardRecordDetail(int recordIndex)
        {
            Index = recordIndex;
            // The index is always sent as 4 big-endian bytes here, whatever counter width is
            // stored. Index 300 gives 00 00 01 2c.
            Output = new DeviceOutput(CommandType.GET_CARD_RECORD_DETAIL, new byte[] { (byte)(Index >> 24), (byte)(Index >> 16), (byte)(Index >> 8), (byte)(Index), 0x08 });
            WaitTime = 15000;
        }

        /// <summary>
        /// 组号，测试发现恒为5
        /// </summary>
        public int Group => Input.Data[0];

        /// <summary>
        /// 记录号
        /// </summary>
        public int Index { get; private set; }

        /// <summary>
        /// 设备ID
        /// </summary>
        public string DeviceId => ByteConverter.ByteToHexString(Input.Data.Skip(1).Take(5).ToArray(), "");

        /// <summary>
        /// 采集记录时间
        /// </summary>
        public DateTime Time
        {
            get
            {
                // Data bytes 6 to 11 hold the time, after the group byte and the 5-byte device ID.
                return ByteConverter.GetTimeOfSecond(Input.Data.Skip(6).Take(6).ToArray());
            }
        }

        /// <summary>
        /// 采集设备所读取的卡号
        /// </summary>
        public string Card
        {
            get
            {
                // Data bytes 12 to 16 hold the card, rendered as hex.
                return ByteConverter.ByteToHexString(Input.Data.Skip(12).Take(5).ToArray(), "");
            }
        }
    }
}
