/*
 * Builds a TEST_LED command that has no payload data.
 */
namespace DravaRo
{
    public class TestLed : WriteFlow
    {
        public TestLed()
        {
            this.Output = new DeviceOutput(CommandType.TEST_LED, null);
        }
    }
}
