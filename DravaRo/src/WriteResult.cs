using System.ComponentModel;

namespace DravaRo
{
    /// <summary>
    /// 写入结果
    /// </summary>
    public enum WriteResult
    {
        /// <summary>
        /// 未安装驱动程序
        /// </summary>
        [Description("驱动未安装")]
        NO_DRIVER,

        /// <summary>
        /// 唤醒失败
        /// </summary>
        [Description("唤醒失败")]
        WAKE_UP_FAILED,

        /// <summary>
        /// 通信成功
        /// </summary>
        [Description("通信成功")]
        SUCCESS,

        /// <summary>
        /// 串口初始化失败
        /// </summary>
        [Description("初始化失败")]
        PORT_INIT_ERROR,

        /// <summary>
        /// 未发现设备，或者多台设备
        /// </summary>
        [Description("未找到设备")]
        NO_DEVICE,

        /// <summary>
        /// 通信异常
        /// </summary>
        [Description("通信异常")]
        WRONG,

        /// <summary>
        /// 超时
        /// </summary>
        [Description("设备未响应")]
        TIMEOUT,
    }
}
