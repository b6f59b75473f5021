/*
 * Holds one record that pairs a card string with a device string, an index and a time.
 */
using System;

namespace DravaRo
{
    public class DeviceCardRecord
    {
        public int Index { get; set; }
        public string Device { get; set; }
        public string Card { get; set; }
        public DateTime Time { get; set; }
    }
}
