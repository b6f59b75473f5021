/*
 * Names three display languages; ZH_CN is declared first, so it has value 0 and is the default.
 */
namespace DravaRo
{
	public enum DeviceLanguage
	{
		ZH_CN, ZH_HK, EN_US
	};
}
