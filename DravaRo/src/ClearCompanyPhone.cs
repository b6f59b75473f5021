/*
 * Builds a clear-company-phone request, keeping the default two tries and setting the wait time to
 * 1000.
 */
namespace DravaRo
{
    public class ClearCompanyPhone : WriteFlow
    {
        public ClearCompanyPhone()
        {
            Output = new DeviceOutput(CommandType.CLEAR_COMPANY_PHONE, new byte[] { 0x01, 0x06, 0x16 });
            WaitTime = 1000;
        }
    }
}
