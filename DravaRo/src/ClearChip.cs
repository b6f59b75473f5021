/*
 * Builds a clear-chip request with a fixed eight-byte payload, a wait time of 25000 and one try.
 */
namespace DravaRo
{
    public class ClearChip : WriteFlow
    {
        public ClearChip()
        {
            Output = new DeviceOutput(CommandType.CLEAR_CHIP, new byte[] { 0x16, 0x0e, 0x0a , 0x0e, 0x0a, 0x0e, 0x0a ,0x05 });
            WaitTime = 25000;
            TryCount = 1;
        }
    }
}
