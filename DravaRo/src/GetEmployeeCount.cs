/*
 * Reads the employee count from a one-byte reply.
 */
namespace DravaRo
{
    public class GetEmployeeCount:WriteFlow
    {
        public GetEmployeeCount()
        {
            Output = new DeviceOutput(CommandType.GET_PATROLLER_COUNT, new byte[] { 0x01, 0x07 });
        }
        public int Count
        {
            get
            {
                // Both a failed check and the byte 0xff give -1, so valid counts run from 0 to
                // 254.
                if (!Check(1) || Input.Data[0] == 0xff)
                {
                    return -1;
                }
                return Input.Data[0];
            }

        }
    }
}
