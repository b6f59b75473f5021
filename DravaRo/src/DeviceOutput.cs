/*
 * Builds frames sent to the device, using the same layout that DeviceInput parses. The constructor
 * looks up the command byte from the command type, records the payload length, and accumulates the
 * parity once. Source then assembles head, command, length, data and parity into a fresh array.
 * WakeUp overrides both sides with a fixed three-byte request and a preset one-byte reply, and
 * retries it three times.
 */
namespace DravaRo
{
    class DeviceOutput
    {
        #region 对外
        public CommandType CommandType { get; set; }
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
        #endregion
        public DeviceOutput()
        {
        }
        public DeviceOutput(CommandType type, byte[] data = null)
        {
            CommandType = type;
            Command = type.GetCommandByteAttribute().Output;
            Data = data;
            // The payload must be at most 255 bytes, because its length is stored in a single
            // byte.
            DataLength = (byte)(Data == null ? 0x00 : Data.Length);
            CalParity();
        }
        /// <summary>
        /// 计算 Parity
        /// </summary>
        protected void CalParity()
        {
            // Parity is added onto its current value, which is zero for a new object, so this must
            // run exactly once per frame. With no data, it is simply HEAD plus Command plus zero.
            Parity += HEAD;
            Parity += Command;
            Parity += DataLength;
            if (Data != null)
            {
                foreach (var byteData in Data)
                {
                    Parity += byteData;
                }
            }
        }

        public virtual byte[] Source
        {
            get
            {
                // A new array is built on every read, sized as head, command, length and parity
                // plus the data, so a two-byte payload gives six bytes.
                byte[] source = new byte[DataLength + 4];
                source[0] = HEAD;
                source[1] = Command;
                source[2] = DataLength;
                for (int i = 0; i < DataLength; i++)
                {
                    source[i + 3] = Data[i];
                }
                source[DataLength + 3] = Parity;
                return source;
            }
        }
    }

    /// <summary>
    /// The wake-up exchange has a short wait time of 600 and three tries. Its Input is set up front
    /// to the reply that TryParse recognises.
    /// </summary>
    class WakeUp : WriteFlow
    {
        public WakeUp()
        {
            Output = new WakeUpOutput();
            Input = new WakeUpInput();
            WaitTime = 600;
            TryCount = 3;
        }

        public class WakeUpOutput : DeviceOutput
        {
            /// <summary>
            /// This ignores Command, Data and Parity, so the frame bytes are always fixed.
            /// </summary>
            public override byte[] Source => new byte[] { 0x00, 0x00, 0xaa };
        }
        public class WakeUpInput : DeviceInput
        {
            public WakeUpInput()
            {
                // This is the same single byte that TryParse turns into a WakeUpInput.
                Source = new byte[] { 0xaa };
            }
        }
    }
}
