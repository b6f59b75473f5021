/*
 * Parses and holds one frame received from the device. A frame is head byte, command, data length,
 * data bytes, then a parity byte equal to the byte-wrapped sum of all earlier bytes. TryParse
 * validates a raw buffer against the command type that was sent and returns null on any mismatch.
 * The protected constructor lets WakeUpInput stand in for the one-byte wake-up reply.
 */
namespace DravaRo
{
    class DeviceInput
    {
        #region 初始化
        public CommandType CommandType { get; set; }
        /// <summary>
        /// 帧的原始数据
        /// </summary>
        // ReSharper disable once MemberCanBePrivate.Global
        public byte[] Source { get; set; }
        /// <summary>
        /// 帧头
        /// </summary>
        public const byte HEAD = 0xeb;
        /// <summary>
        /// 指令
        /// </summary>
        public byte Command { get; set; }
        /// <summary>
        /// 数据长度
        /// </summary>
        public byte DataLength { get; set; }
        /// <summary>
        /// 数据
        /// </summary>
        public byte[] Data { get; set; }
        /// <summary>
        /// 校验位
        /// </summary>
        public byte Parity { get; set; }
        /// <summary>
        /// 读卡器发送出的数据主体
        /// </summary>
        protected DeviceInput()
        {

        }
        /// <summary>
        /// 读卡器发送出的数据主体
        /// </summary>
        /// <param name="recv"></param>
        private DeviceInput(byte[] recv)
        {
            Source = recv;
            Command = recv[1];
            DataLength = recv[2];
            // This runs only after TryParse has checked that the length byte matches the buffer.
            // When the length is zero, Data stays null instead of becoming an empty array.
            if (DataLength != 0)
            {
                Data = new byte[DataLength];
                for (int i = 0; i < DataLength; i++)
                {
                    Data[i] = recv[i + 3];
                }
            }
            Parity = recv[recv.Length - 1];
        }
        /// <summary>
        /// 根据输出指令获取符合输出指令格式的读卡器的输入
        /// </summary>
        /// <param name="recv"></param>
        /// <param name="outputCommandType"></param>
        /// <returns></returns>
        public static DeviceInput TryParse(byte[] recv, CommandType outputCommandType)
        {
            //解析唤醒信号
            if (recv != null && recv.Length == 1 && recv[0] == 0xaa) return new WakeUp.WakeUpInput();
            //检查头
            if (recv == null || recv.Length < 4 || recv[0] != HEAD) return null;
            //检查指令匹配
            var inputCommandType = recv[1].GetInputCommandType();
            // An answer byte that maps to no command gives null, which never equals the requested
            // type, so unknown frames are dropped here.
            if (inputCommandType != outputCommandType) return null;
            //检查长度
            if (recv.Length != recv[2] + 4) return null;
            //检查校验
            byte check = 0;
            // The checksum sums every byte except the last, and the byte arithmetic wraps. For
            // example, eb 10 01 05 sums to 0x101, which wraps to 0x01, so the frame must end in
            // 01.
            for (int i = 0; i < recv.Length - 1; i++)
            {
                check += recv[i];
            }
            if (check != recv[recv.Length - 1]) return null;
            // The Value is non-null here, because it has just compared equal to the non-null
            // outputCommandType.
            return new DeviceInput(recv) { CommandType = inputCommandType.Value };
        }
        #endregion

        public override string ToString()
        {
            // Renders the raw frame as hex without separators; for a wake-up reply this is the
            // single byte.
            return ByteConverter.ByteToHexString(Source, "");
        }
    }
}
