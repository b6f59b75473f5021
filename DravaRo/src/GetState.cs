/*
 * Decodes the 19-byte status reply into group, device ID, battery, record counts and last hit
 * time. Check is overridden to decode once and cache the results in private fields. After that it
 * returns true unconditionally. Every property getter calls Check first, so the first read
 * performs the decode and later reads return cached values.
 */
using System;
using System.Linq;

namespace DravaRo
{
    public class GetState : WriteFlow
    {
        public GetState()
        {
            Output = new DeviceOutput(CommandType.GET_STATE, new byte[] { 0x07, 0x08 });
        }

        #region 私有字段
        /// <summary>
        /// These fields keep their defaults, such as -1 and the empty ID, until the first
        /// successful decode.
        /// </summary>
        bool IsInitialized = false;
        int _GroupIndex = -1;
        string _DeviceId = "";
        int _Battery = -1;
        int _CardRecordCount = -1;
        int _HitRecordCount = -1;
        DateTime? _LastHitTime = null;
        #endregion 
        /// <summary>
        /// readDataLength is ignored, and the length is always checked against 19.
        /// </summary>
        public override bool Check(int readDataLength = -1)
        {
            // 联机会调用这个指令，而这个只回传19个字节，504机器会认没有返回值，这里进行了特殊处理
            // 只第一次需要进行特殊处理，所以初始化一下。
            if (IsInitialized)
                return true;
            // A failure leaves IsInitialized false, so the next getter tries again. The base check
            // also sets Result to WRONG on a command or length mismatch.
            if (!base.Check(19))
                return false;
            GroupIndex = Input.Data[0];
            DeviceId = ByteConverter.ByteToHexString(Input.Data.Skip(1).Take(5).ToArray(), "");
            Battery = Input.Data[6];
            // Multiplication binds tighter than shift, so 8 * 3 is 24. The four bytes form a
            // big-endian count: 00 00 01 00 gives 256.
            CardRecordCount = (Input.Data[7] << 8 * 3) + (Input.Data[8] << 8 * 2) + (Input.Data[9] << 8) + Input.Data[10];
            // Bytes 11 to 12 form a big-endian 16-bit count, so 01 02 gives 258.
            HitRecordCount = (Input.Data[11] << 8) + Input.Data[12];
            LastHitTime = ByteConverter.GetTimeOfSecond(Input.Data.Skip(13).Take(6).ToArray());
            // From now on Check skips Result and Input entirely, so replacing them later does not
            // refresh these values.
            IsInitialized = true;
            return true;
        }

        #region 解码状态报文
        public int GroupIndex
        {
            get
            {
                // The return value is ignored; if decoding fails, the getter returns the -1
                // default.
                Check();
                return _GroupIndex;
            }
            private set => _GroupIndex = value;
        }
        public string DeviceId
        {
            get
            {
                // If decoding fails, the getter returns the empty string.
                Check();
                return _DeviceId;
            }
            private set => _DeviceId = value;
        }
        public int Battery
        {
            get
            {
                // If decoding fails, the getter returns -1.
                Check();
                return _Battery;
            }
            private set => _Battery = value;
        }
        public int CardRecordCount
        {
            get
            {
                // If decoding fails, the getter returns -1.
                Check();
                return _CardRecordCount;
            }
            private set => _CardRecordCount = value;
        }
        public int HitRecordCount
        {
            get
            {
                // If decoding fails, the getter returns -1.
                Check();
                return _HitRecordCount;
            }
            private set => _HitRecordCount = value;
        }
        public DateTime? LastHitTime
        {
            get
            {
                // If decoding fails, the getter returns null.
                Check();
                return _LastHitTime;
            }
            private set => _LastHitTime = value;
        }

        #endregion
    }
}
