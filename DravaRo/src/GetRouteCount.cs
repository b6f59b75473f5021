/*
 * Reads the route count from a one-byte reply.
 */
namespace DravaRo
{
    public class GetRouteCount : WriteFlow
    {
        public GetRouteCount()
        {
            Output = new DeviceOutput(CommandType.GET_ROUTE_COUNT, new byte[] { 0x01, 0x09 });
        }

        public int Count
        {
            get
            {
                // A failed check or the byte 0xff gives -1, so the highest valid count is 254.
                if (!Check(1) || Input.Data[0] == 0xff)
                {
                    return -1;
                }
                return Input.Data[0];
            }

        }
    }
}
