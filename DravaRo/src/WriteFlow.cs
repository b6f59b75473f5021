/*
 * Serves as the base of every device exchange. It holds the request frame in Output, the parsed
 * reply in Input, the outcome in Result, and the timing in WaitTime and TryCount. SetReceiveBytes
 * parses a raw reply against Output's command type; on success it stores Input and marks the flow
 * SUCCESS. Subclass getters then call Check with their expected data length before decoding
 * Input.Data. ResultText turns Result into a status message.
 */
using log4net;

namespace DravaRo
{
    public class WriteFlow
    {
        internal DeviceOutput Output { get; set; }
        internal DeviceInput Input { get; set; }
        /// <summary>
        /// 整个通信流程的结果
        /// </summary>
        public WriteResult Result { get; set; }

        /// <summary>
        /// 检查通信流程结果是否符合预期
        /// </summary>
        /// <returns></returns>
        public virtual bool Check(int readDataLength = -1)
        {
            // All three tests run even after one fails, so Result can be downgraded to WRONG while
            // the method already returns false.
            bool flag = true;
            if (WriteResult.SUCCESS != Result)
            {
                flag = false;
            }
            // Output must be set whenever Input is present, because its command type is compared
            // here.
            if (Input != null && Output.CommandType != Input.CommandType)
            {
                Result = WriteResult.WRONG;
                flag = false;
            }

            // The length test is skipped when no length is given or when the reply had no data
            // bytes, which leaves Data null.
            if (Input?.Data != null && readDataLength != -1 && readDataLength != Input.Data.Length)
            {
                Result = WriteResult.WRONG;
                flag = false;
            }

            return flag;
        }

        public void CheckWithThrow(int readDataLength = -1, string errorMessage = null)
        {
            // The exception carries this flow, so the handler can read Result and ResultText.
            if (!Check(readDataLength)) throw new WriteFlowException(this, errorMessage);
        }

        /// <summary>
        /// 用于模拟测试时直接解码采集数据
        /// </summary>
        /// <param name="hex"></param>
        /// <returns></returns>
        public bool SetReceiveHexString(string hex)
        {
            var recv = ByteConverter.HexStringToByte(hex);
            // If the hex conversion yields null, nothing is parsed and Input and Result are left
            // unchanged.
            if (recv == null) return false;
            return SetReceiveBytes(recv);
        }

        /// <summary>
        /// 用于模拟测试时直接解码采集数据
        /// </summary>
        /// <param name="recvBytes"></param>
        /// <returns></returns>
        public bool SetReceiveBytes(byte[] recvBytes)
        {
            // Parsing uses the command type of the request, so Output must be set first. A
            // rejected frame leaves the earlier Input and Result in place.
            var recv = DeviceInput.TryParse(recvBytes, Output.CommandType);
            if (recv != null)
            {
                Input = recv;
                Result = WriteResult.SUCCESS;
                Logger.Debug("接收<<<<< " + ByteConverter.ByteToHexString(recv.Source, ""));
                return true;
            }

            return false;
        }

        #region 初始化属性

        /// <summary>
        /// 发送指令到接收上传指令的等待时间
        /// </summary>
        public int WaitTime { get; set; } = 2000;

        /// <summary>
        /// 尝试次数 默认为2 可以酌情减少以加速
        /// </summary>
        public int TryCount { get; set; } = 2;

        private string _ResultText;
        public string ResultText
        {
            get
            {
                // The text is computed once and cached, so later changes to Result do not update
                // it. Setting the text to null or empty makes it recompute from Result.
                if (string.IsNullOrEmpty(_ResultText))
                    switch (Result)
                    {
                        case WriteResult.SUCCESS:
                            _ResultText = "通信成功";
                            break;
                        case WriteResult.WAKE_UP_FAILED:
                            _ResultText = "巡检机未响应";
                            break;
                        case WriteResult.PORT_INIT_ERROR:
                            _ResultText = "初始化失败";
                            break;
                        case WriteResult.NO_DEVICE:
                            _ResultText = "未找到巡检设备";
                            break;
                        case WriteResult.NO_DRIVER:
                            _ResultText = "驱动未安装";
                            break;
                        case WriteResult.WRONG:
                            _ResultText = "数据异常";
                            break;
                        // Any Result not listed here, including the default, reads as a timeout.
                        default:
                            _ResultText = "通信超时";
                            break;
                    }

                return _ResultText;
            }
            set => _ResultText = value;
        }

        /// <summary>
        /// This log4net logger is named WriteFlow and records each accepted reply as hex.
        /// </summary>
        private readonly ILog Logger = LogManager.GetLogger("WriteFlow");

        #endregion
    }
}
