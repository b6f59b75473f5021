/*
 * Takes any WriteFlow subtype and returns a task whose result has that same type.
 */
using System.Threading.Tasks;

namespace DravaRo
{
    public interface IDeviceCommService
	{
		Task<T> WriteAsync<T>(T flow) where T : WriteFlow;
	}
}
