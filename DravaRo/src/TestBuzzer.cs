/*
 * Builds a TEST_BUZZER command that has no payload data.
 */
namespace DravaRo
{
    public class TestBuzzer : WriteFlow
    {
        public TestBuzzer()
        {
            this.Output = new DeviceOutput(CommandType.TEST_BUZZER, null);
        }
    }
}
