/*
 * Builds a clear-company-name request, keeping the default two tries and setting the wait time to
 * 1000.
 */
namespace DravaRo
{
    public class ClearCompanyName : WriteFlow
    {
        public ClearCompanyName()
        {
            Output = new DeviceOutput(CommandType.CLEAR_COMPANY_NAME, new byte[] { 0x01, 0x03, 0x13 });
            WaitTime = 1000;
        }
    }
}
