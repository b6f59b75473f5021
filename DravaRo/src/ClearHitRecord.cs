/*
 * Builds a clear-hit-record request with a fixed eight-byte payload, a wait time of 10000 and a
 * single try.
 */
namespace DravaRo
{
    public class ClearHitRecord : WriteFlow
    {
        public ClearHitRecord()
        {
            Output = new DeviceOutput(CommandType.CLEAR_HIT_RECORD, new byte[] {0x08, 0x0a, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00 });
            WaitTime = 10000;
            TryCount = 1;
        }
    }
    
}
