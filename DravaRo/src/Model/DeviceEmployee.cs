/*
 * Plain data record that pairs a name with a card string.
 */
namespace DravaRo.Model
{
    public class DeviceEmployee
    {
        public string Name { get; set; }

        public string Card { get; set; }
    }
}
