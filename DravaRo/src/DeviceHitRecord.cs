/*
 * Plain data record that pairs a device string with a time.
 */
using System;

namespace DravaRo
{
    public class DeviceHitRecord
    {
        public string Device { get; set; }

        public DateTime Time { get; set; }
    }
}
