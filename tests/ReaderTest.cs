using System;
using DravaRo;
using Stubs;

namespace Tests
{
    /// <summary>
    /// Each test gets a fresh reader stand-in on the device side of the virtual serial port (run the tests
    /// through stubs/virtual-port.sh); the library finds it on /dev/ttyUSB0 by itself.
    /// </summary>
    public abstract class ReaderTest : IDisposable
    {
        protected readonly ReaderStandIn Reader = new ReaderStandIn(Environment.GetEnvironmentVariable("READER_DEVICE_PORT"));

        protected static ObviriaDeviceManager Manager => ObviriaDeviceManager.Instance;

        public void Dispose()
        {
            Manager.SetDeviceConfig(new ObviriaDeviceConfig());
            Reader.Dispose();
        }
    }
}
