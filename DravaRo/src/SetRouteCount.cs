/*
 * Builds a SET_ROUTE_COUNT command of the count byte followed by a constant 10, and rejects
 * negative counts.
 */
using System;

namespace DravaRo
{
    public class SetRouteCount : WriteFlow
    {
        public SetRouteCount(int count)
        {
            if (count < 0)
                throw new Exception("路线数量不能小于0");
            this.Output = new DeviceOutput(CommandType.SET_ROUTE_COUNT, new byte[] { (byte)count, 10 });
        }
    }
}
