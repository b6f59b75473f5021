/*
 * Plain data record for one place, holding a route index, a place index, a name and a card string.
 */
namespace DravaRo.Model
{
    public class DeviceRoutePlace
    {
        public int RouteIndex { get; set; }

        public int PlaceIndex { get; set; }

        public string Name { get; set; }

        public string Card { get; set; }

    }
}
