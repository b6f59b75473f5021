/*
 * Builds a fixed clear-card-record request with a long wait time of 60000 and a single try.
 */
namespace DravaRo
{
    public class ClearCardRecord : WriteFlow
    {
        public ClearCardRecord()
        {
            Output = new DeviceOutput(CommandType.CLEAR_CARD_RECORD, new byte[] { 0x08, 0x06, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, });
            WaitTime = 60000;
            TryCount = 1;
        }
    }
}
