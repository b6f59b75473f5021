/*
 * Builds a clear-device-type request, keeping the default two tries and setting the wait time to
 * 1000.
 */
namespace DravaRo
{
    public class ClearDeviceType : WriteFlow
    {
        public ClearDeviceType()
        {
            Output = new DeviceOutput(CommandType.CLEAR_DEVICE_TYPE, new byte[] { 0x05, 0x0a, 0x05 });
            WaitTime = 1000;
        }
    }
    
}
