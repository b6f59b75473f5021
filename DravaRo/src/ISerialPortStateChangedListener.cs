using System;

namespace DravaRo
{
	/// <summary>
	/// 串口写入状态变化监听
	/// </summary>
	public interface ISerialPortStateChangedListener
	{
		/// <summary>
		/// 串口写入状态变化事件
		/// </summary>
		void OnPortWrittingStateChanged(Boolean isWrite);
	}
}
