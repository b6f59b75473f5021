/*
 * Reads the company phone and decodes the 32-byte reply as GBK text.
 */
namespace DravaRo
{
    public class GetCompanyPhone : WriteFlow
    {
        public GetCompanyPhone()
        {
            Output = new DeviceOutput(CommandType.GET_COMPANY_PHONE, new byte[] { 0x01, 0x05 });
        }

        public string CompanyPhone
        {
            get
            {
                // Exactly 32 data bytes are required. Any other length sets Result to WRONG and
                // returns an empty string.
                if (Check(32))
                {
                    //回传的数据实际上就是 GBK编码的字符串
                    return ByteConverter.ByteToGbk(Input.Data);
                }
                return "";
            }
            private set { }
        }
    }

}
