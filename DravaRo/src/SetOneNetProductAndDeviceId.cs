/*
 * Builds a command that carries both IDs as ASCII text through ByteConverter.ToASCIIBytes with
 * length 32, and rejects a null ID.
 */
using System;

namespace DravaRo
{
    public class SetOneNetProductAndDeviceId : WriteFlow
    {
        /// <summary>
        /// 设置gsm设备id和上传oneNet用的产品id
        /// </summary>
        /// <param name="productId">产品Id</param>
        /// <param name="deviceId">设备Id</param>
        public SetOneNetProductAndDeviceId(string productId, string deviceId)
        {
            if (productId == null)
                throw new Exception("请输入产品ID");
            if (deviceId == null)
                throw new Exception("请输入设备ID");
            // The device ID comes first, so a productId of "123" with a deviceId of "abc" gives
            // the text "abc,123".
            this.Output = new DeviceOutput(CommandType.GET_IMEI, ByteConverter.ToASCIIBytes(deviceId + "," + productId, 32));
        }
    }
}
