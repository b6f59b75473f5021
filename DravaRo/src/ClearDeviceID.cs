/*
 * Builds a clear-device-ID request, keeping the default two tries and setting the wait time to
 * 1000.
 */
namespace DravaRo
{
    public class ClearDeviceID : WriteFlow
    {
        public ClearDeviceID()
        {
            Output = new DeviceOutput(CommandType.CLEAR_DEVICE_ID, new byte[] { 0x05, 0x0c, 0x07 });
            WaitTime = 1000;
        }
    }
}
