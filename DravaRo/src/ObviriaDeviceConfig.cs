using System;

namespace DravaRo
{
    /// <summary>
    /// 巡更设备通信配置
    /// </summary>
    public class ObviriaDeviceConfig
    {
        /// <summary>
        /// 连接设备等待时间(毫秒)，200-10000
        /// </summary>
        public int ConnectTime { get; set; } = 1000;
        /// <summary>
        /// 波特率
        /// </summary>
        public int BautRate { get; set; } = 9600;
        /// <summary>
        /// 设备版本
        /// </summary>
        public DeviceVersion DeviceVersion { get; set; } = DeviceVersion.V2;
        /// <summary>
        /// 记录数的字节长度，由GetCardCount设置为2或4
        /// </summary>
        public int DeviceRecordCountByteLength { get; set; } = 2;
        /// <summary>
        /// 禁用的串口名称，以逗号分隔
        /// </summary>
        public string DisablePortNames { get; set; }
        /// <summary>
        /// 判断设备是否有效，为空时不判断
        /// </summary>
        public Func<ObviriaDeviceInfo, bool> IsDeviceValidFun { get; set; }
        /// <summary>
        /// 自定义通信服务，设置后所有通信交由它处理
        /// </summary>
        public IDeviceCommService DeviceCommService { get; set; }
    }
}
