/*
 * Builds a clear-place-info request with a very long wait time of 100000 and only one try.
 */
namespace DravaRo
{
    public class ClearPlaceInfo : WriteFlow
    {
        public ClearPlaceInfo()
        {
            Output = new DeviceOutput(CommandType.CLEAR_PLACE_INFO, new byte[] { 0x05, 0x0e, 0x09 });
            WaitTime = 100000;
            TryCount = 1;
        }
    }
}
