/*
 * Builds a request tagged CLEAR_PATROLLER_INFO with a fixed payload, a wait time of 10000 and one
 * try.
 */
namespace DravaRo
{
    public class ClearEmployeeInfo : WriteFlow
    {
        public ClearEmployeeInfo()
        {
            Output = new DeviceOutput(CommandType.CLEAR_PATROLLER_INFO, new byte[] { 0x05, 0x0d, 0x08 });
            WaitTime = 10000;
            TryCount = 1;
        }
    }
}
