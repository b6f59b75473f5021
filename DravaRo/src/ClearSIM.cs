/*
 * Builds a clear-SIM request and keeps the default wait time of 2000 and two tries.
 */
namespace DravaRo
{
    public class ClearSIM : WriteFlow
    {
        public ClearSIM()
        {
            Output = new DeviceOutput(CommandType.CLEAR_SIM, new byte[] { 0x05, 0x0b, 0x0c });
        }
    }
}
