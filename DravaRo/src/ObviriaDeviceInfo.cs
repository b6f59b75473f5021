using System;

namespace DravaRo
{
    /// <summary>
    /// 巡更设备信息
    /// </summary>
    public class ObviriaDeviceInfo
    {
        /// <summary>
        /// 机号
        /// </summary>
        public string Number { get; set; }
        /// <summary>
        /// 型号
        /// </summary>
        public string Type { get; set; }
        /// <summary>
        /// 固件版本
        /// </summary>
        public string Version { get; set; }
        /// <summary>
        /// 设备时间
        /// </summary>
        public DateTime Time { get; set; }
        /// <summary>
        /// 读卡记录数
        /// </summary>
        public int CardRecordCount { get; set; }
        /// <summary>
        /// 敲击记录数
        /// </summary>
        public int HitRecordCount { get; set; }
    }
}
