/*
 * Builds a fixed clear-alarm request frame with a wait time of 5000 and one try.
 */
namespace DravaRo
{
    public class ClearAlarm : WriteFlow
    {
        public ClearAlarm()
        {
            Output = new DeviceOutput(CommandType.CLEAR_ALARM, new byte[] { 0x05, 0x0b, 0x06 });
            WaitTime = 5000;
            TryCount = 1;
        }
    }
}
