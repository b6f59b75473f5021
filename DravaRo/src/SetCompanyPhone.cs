/*
 * Builds a SET_COMPANY_PHONE command from the phone text encoded through ByteConverter.GbkToBytes
 * with length 32, and rejects null.
 */
using System;

namespace DravaRo
{
    public class SetCompanyPhone : WriteFlow
    {
        public SetCompanyPhone(string phone)
        {
            if (phone == null)
                throw new Exception("公司电话不能为NULL");
            byte[] data = ByteConverter.GbkToBytes(phone, 32);
            this.Output = new DeviceOutput(CommandType.SET_COMPANY_PHONE, data);
        }
    }
}
