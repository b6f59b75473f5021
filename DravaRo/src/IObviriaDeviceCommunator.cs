/*
 * Internal interface with the same generic WriteAsync as IDeviceCommService, limited to WriteFlow
 * subtypes.
 */
using System.Threading.Tasks;

namespace DravaRo
{
    interface IObviriaDeviceCommunator
	{
        /// <summary>
        /// 读写数据
        /// </summary>
        Task<T> WriteAsync<T>(T flow) where T : WriteFlow;
    }
}
