using System;

namespace DravaRo
{
    /// <summary>
    /// Reads one hit record by index, which is sent as 2 big-endian bytes.
    /// </summary>
    public class GetHitRecord : WriteFlow
    {
        public GetHitRecord(int index)
        {
            // Bits above 16 are dropped, so index 300 is sent as 01 2c.
            Output = new DeviceOutput(CommandType.GET_HIT_RECORD, new byte[]{ (byte)(index >> 8), (byte)(index), 0x0e });
            WaitTime = 500;
            TryCount = 8;
        }

        public DateTime HitTime
        {
            get
            {
                // There is no Check here; the whole data array is decoded as a time at seconds
                // resolution.
                return ByteConverter.GetTimeOfSecond(Input.Data);
            }
        }
    }
}
