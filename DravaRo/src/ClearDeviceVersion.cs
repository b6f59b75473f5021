/*
 * Builds a clear-device-version request, keeping the default two tries and setting the wait time
 * to 1000.
 */
namespace DravaRo
{
    public class ClearDeviceVersion : WriteFlow
    {
        public ClearDeviceVersion()
        {
            Output = new DeviceOutput(CommandType.CLEAR_DEVICE_VERSION, new byte[] { 0x05, 0x0b, 0x0c });
            WaitTime = 1000;
        }
    }
}
