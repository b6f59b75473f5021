/*
 * Builds a SET_COMPANY_NAME command from the name encoded through ByteConverter.GbkToBytes with
 * length 32, and rejects null.
 */
using System;

namespace DravaRo
{
    public class SetCompanyName : WriteFlow
    {
        public SetCompanyName(string name)
        {
            if (name == null)
                throw new Exception("公司名称不能为NULL");
            byte[] data = ByteConverter.GbkToBytes(name, 32);
            this.Output = new DeviceOutput(CommandType.SET_COMPANY_NAME, data);
        }
    }
}
