/*
 * Builds a SET_PLACE_COUNT command of two bytes, the route index and then the place count, after
 * rejecting negative values.
 */
using System;

namespace DravaRo
{
    public class SetPlaceCount : WriteFlow
    {
        public SetPlaceCount(int routeIndex, int placeCount)
        {
            if (routeIndex < 0)
                throw new Exception("路线序号不能小于0");
            if (placeCount < 0)
                throw new Exception("地点数量不能小于0");
            this.Output = new DeviceOutput(CommandType.SET_PLACE_COUNT, new byte[] { (byte)routeIndex, (byte)placeCount});
        }
    }
}
