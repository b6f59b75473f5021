namespace DravaRo
{
    /// <summary>
    /// Reads the status upload period from a 2-byte big-endian reply.
    /// </summary>
    public class GetStateUploadPeriod : WriteFlow
    {
        public GetStateUploadPeriod()
        {
            Output = new DeviceOutput(CommandType.GET_STATE_UPLOAD_PERIOD, new byte[] { 0x0b});
        }

        /// <summary>
        /// 状态上传周期
        /// </summary>
        public int UploadPeriod
        {
            get
            {
                if (!Check(2))
                    return -1;
                // Bytes 01 2c give 300. A failed check gives -1.
                return Input.Data[0] * 256 + Input.Data[1];
            }
        }
        
    }
}
