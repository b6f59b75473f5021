/*
 * V2 is declared first, so it has value 0 and is the default.
 */
namespace DravaRo
{
	public enum DeviceVersion
	{
		V2, V1
	};
}
