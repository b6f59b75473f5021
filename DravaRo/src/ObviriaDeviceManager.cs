/*
 * Owns the serial-port patrol devices as a singleton and runs command flows through them. Write
 * claims a busy flag under the shared lock. For each attempt, PrepareWrite finds devices on first
 * use with InitObviRiaDevices, sends a wake-up when the device has been quiet for over 2000 ms
 * and, when a validity predicate is configured, reads ID, type and version once per device.
 * WriteToPort then sends the flow's bytes and polls the port until the flow accepts a reply or
 * time runs out. Only the first listed device is used, and a send failure drops it so the next
 * attempt scans again. Listeners hear each change of the busy flag.
 */
using log4net;
using Microsoft.VisualBasic;
using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Linq;
using System.Management;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.VisualBasic.CompilerServices;

namespace DravaRo
{
    /// <summary>
    /// 巡更设备配置类
    /// </summary>
    public class ObviriaDeviceManager
    {
        /// <summary>
        /// 单例锁，也用于写入状态的检查与设置
        /// </summary>
        private static readonly object locker = new object();
        /// <summary>
        /// 单例
        /// </summary>
        private static ObviriaDeviceManager instance = null;
        /// <summary>
        /// 私有构造
        /// </summary>
        private ObviriaDeviceManager()
        {

        }
        /// <summary>
        /// 设备单例
        /// </summary>
        public static ObviriaDeviceManager Instance
        {
            // Double-checked locking: the outer test skips the lock once the instance exists, and
            // the inner test stops two threads that both saw null from building two instances.
            get
            {
                if (instance == null)
                {
                    lock (locker)
                    {
                        if (instance == null)
                        {
                            instance = new ObviriaDeviceManager();
                        }
                    }
                }
                return instance;
            }
        }
        /// <summary>
        /// 设备集合
        /// </summary>
        List<ObviriaDevice> ObviriaDevices { get; set; } = new List<ObviriaDevice>();
        /// <summary>
        /// 巡更设备配置类
        /// </summary>
        public ObviriaDeviceConfig DeviceConfig { get; private set; } = new ObviriaDeviceConfig();

        /// <summary>
        /// Stays null until the first AddListener call, and both the IsWritting setter and
        /// RemoveListener allow for that.
        /// </summary>
        private List<ISerialPortStateChangedListener> Listeners { get; set; }
        public void AddListener(ISerialPortStateChangedListener lis)
        {
            if (this.Listeners == null)
            {
                this.Listeners = new List<ISerialPortStateChangedListener>();
            }
            // Adding the same listener twice makes it notified twice, and each Remove takes out
            // one entry.
            this.Listeners.Add(lis);
        }
        public void RemoveListener(ISerialPortStateChangedListener lis)
        {
            if (this.Listeners == null)
            {
                return;
            }
            this.Listeners.Remove(lis);
        }
        readonly ILog Logger = LogManager.GetLogger("ObviriaDeviceManager");
        /// <summary>
        /// Claimed only inside locker by Write, so two callers cannot both see it false; Write
        /// clears it in its finally block.
        /// </summary>
        private bool isWritting;
        public bool IsWritting
        {
            get
            {
                return isWritting;
            }
            private set
            {
                // Listeners are told only when the value really changes, and they are called on
                // the thread that is running Write.
                bool isChanged = isWritting != value;
                isWritting = value;
                if (isChanged && Listeners != null)
                {
                    foreach (var lis in this.Listeners)
                    {
                        lis.OnPortWrittingStateChanged(value);
                    }
                }
            }
        }
        /// <summary>
        /// 写入前准备：初始化端口，进行唤醒
        /// </summary>
        /// <returns></returns>
        private bool PrepareWrite(WriteFlow flow)
        {
            // 初始化端口
            if (!this.ObviriaDevices.Any())
            {
                // The scan runs only while the list is empty: at first use, after CloseDevicePort,
                // or after WriteToPort has dropped a failing device.
                var result = InitObviRiaDevices();
                // The scan's failure, NO_DEVICE or NO_DRIVER, is stored on the caller's flow so
                // that Write hands it back.
                if (result != WriteResult.SUCCESS)
                {
                    flow.Result = result;
                    return false;
                }
            }
            // Only the first device is used, even when the scan found several.
            var device = this.ObviriaDevices[0];
            // 定义唤醒
            if (!device.IsWakeUp)
            {
                // Reached only when more than 2000 ms have passed since the last send to this
                // device.
                WriteFlow flowWakeUp = new WakeUp();
                int i;
                for (i = 1; i <= flowWakeUp.TryCount; i++)
                {
                    WriteToPort(flowWakeUp);
                    bool isSuccess = flowWakeUp.Check();
                    if (isSuccess)
                    {
                        break;
                    }
                    else
                    {
                        // WriteToPort removes the device when sending throws, so an empty list
                        // means there is no port left to wake.
                        if (this.ObviriaDevices.Count <= 0)
                        {
                            flow.Result = WriteResult.NO_DEVICE;
                            return false;
                        }
                    }
                }
                // A loop that never breaks leaves i at TryCount + 1; for a TryCount of 3 that is
                // 4, which marks the wake-up as failed.
                if (i > flowWakeUp.TryCount)
                {
                    Logger.Debug("AA唤醒失败!!!");
                    flow.Result = WriteResult.WAKE_UP_FAILED;
                    return false;
                }
            }
            // Identity is checked once per device because IsValid stays true afterwards, and a
            // device found by a new scan starts unchecked; with no predicate configured the check
            // is skipped entirely.
            if (!device.IsValid && this.DeviceConfig.IsDeviceValidFun != null)
            {
                var devInfo = new ObviriaDeviceInfo();
                // ID, type and version are queried in that order, and the first query that fails
                // passes its Result to the flow and stops the check.
                GetDeviceID getId = new GetDeviceID();
                this.WriteToPort(getId);
                if (!getId.Check())
                {
                    flow.Result = getId.Result;
                    return false;
                }
                devInfo.Number = getId.DeviceID;
                GetDeviceType getDeviceType = new GetDeviceType();
                WriteToPort(getDeviceType);
                if (!getDeviceType.Check())
                {
                    flow.Result = getDeviceType.Result;
                    return false;
                }
                devInfo.Type = getDeviceType.Type;
                GetDeviceVersion getDeviceVersion = new GetDeviceVersion();
                WriteToPort(getDeviceVersion);
                if (!getDeviceVersion.Check())
                {
                    flow.Result = getDeviceVersion.Result;
                    return false;
                }
                devInfo.Version = getDeviceVersion.Version;
                // A rejected device stays unvalidated, so every later attempt repeats the three
                // queries and returns WRONG again.
                if (!this.DeviceConfig.IsDeviceValidFun(devInfo))
                {
                    flow.Result = WriteResult.WRONG;
                    return false;
                }
                device.IsValid = true;
            }

            return true;
        }
        /// <summary>
        /// 唤醒后，写入数据，并等待设备返回数据
        /// </summary>
        /// <param name="flow"></param>
        public T Write<T>(T flow) where T : WriteFlow
        {
            // Only the check-and-set is locked; a caller that arrives during a running write gets
            // an exception at once instead of waiting.
            lock (locker)
            {
                if (IsWritting)
                    throw new System.Exception("设备正在通信中,请稍等");
                IsWritting = true;
            }
            try
            {
                // The counter moves only on failure. A failed PrepareWrite retries without delay,
                // and a failed Check waits 500 ms unless it was the last try; with a TryCount of 3
                // and three failed checks, that means three sends and two pauses.
                for (int i = 1; i <= flow.TryCount;)
                {
                    if (!PrepareWrite(flow))
                    {
                        i++;
                        continue;
                    }
                    WriteToPort(flow);
                    if (!flow.Check())
                    {
                        i++;
                        if (i <= flow.TryCount)
                            Thread.Sleep(500);
                    }
                    else
                        break;
                }
            }
            finally
            {
                // Cleared even when the loop throws, so later writes are not refused as busy.
                IsWritting = false;
            }
            // The flow is returned whether or not it succeeded, and callers read its Result to
            // tell.
            return flow;
        }
        /// <summary>
        /// 异步执行写入
        /// </summary>
        /// <param name="flow"></param>
        /// <returns></returns>
        public Task<T> WriteAsync<T>(T flow) where T : WriteFlow
        {
            // A configured DeviceCommService takes over entirely. Otherwise the blocking Write
            // runs on a pool thread through Task.Run.
            if (this.DeviceConfig.DeviceCommService != null)
                return this.DeviceConfig.DeviceCommService.WriteAsync(flow);
            else
                return Task.Run(() => this.Write<T>(flow));
        }

        /// <summary>
        /// 向指定的串口写入数据
        /// </summary>
        /// <param name="writeFlow"></param>
        /// <param name="obviriaDevice"></param>
        private void WriteToPort(WriteFlow writeFlow, ObviriaDevice obviriaDevice = null)
        {
            if (obviriaDevice == null)
                obviriaDevice = this.ObviriaDevices[0];// 一个通讯流程只能在一个端口上进行
            var port = obviriaDevice.SerialPort;
            // 向串口发送写数据消息
            try
            {
                //打开串口
                if (!port.IsOpen)
                {
                    // A port that was closed elsewhere is opened again here before the send.
                    port.Open();
                }
                //发送数据

                byte[] sendBytes = writeFlow.Output.Source;
                port.Write(sendBytes, 0, sendBytes.Length);
                // The time is refreshed right after sending, before any reply, so IsWakeUp counts
                // from the last send and not from the last answer.
                obviriaDevice.UpdateCommTime();// 更新通信时间
                this.Logger.Debug("串口发送>>>>> " + ByteConverter.ByteToHexString(sendBytes));

            }
            catch (Exception)
            {
                this.Logger.Debug("串口发送数据时出现异常!!! ");
                // Dropping the device makes the next PrepareWrite scan the ports again; its port is
                // closed first so that the scan can open it anew.
                try { port.Close(); } catch (Exception) { }
                ObviriaDevices.Remove(obviriaDevice);
                writeFlow.Result = WriteResult.PORT_INIT_ERROR;
                return;
            }
            // For example, a WaitTime of 500 with a ConnectTime of 1000 allows 1500 ms for the
            // reply.
            var waitTime = writeFlow.WaitTime + this.DeviceConfig.ConnectTime;// 将等待时间与连接时间相加，得出本次等待的超时时间
            DateTime sendTime = DateTime.Now;
            byte[] buffer = new byte[64];//接收数据集
            int totalReadBytes = 0;//总共读到的数据
            while ((DateTime.Now.Subtract(sendTime)).TotalMilliseconds < waitTime)
            {
                try
                {
                    if (!port.IsOpen)
                        throw new System.Exception("串口被关闭");
                    int readByteCount = port.BytesToRead;// 读取最新的、已收到的数据长度
                    if (readByteCount > 0)// 如果读到了数据
                    {
                        // Reads append at offset totalReadBytes, so a reply that arrives in pieces
                        // reaches the flow as one growing prefix each time.
                        port.Read(buffer, totalReadBytes, readByteCount);
                        totalReadBytes += readByteCount;
                        // 交给上层判断收到的数据包是否是完整的
                        byte[] responseBytes = new byte[totalReadBytes];
                        Array.Copy(buffer, responseBytes, totalReadBytes);
                        // 如果数据包完整
                        if (writeFlow.SetReceiveBytes(responseBytes))
                        {
                            return;
                        }
                    }
                }
                catch (Exception ex)
                {
                    Logger.Error(ex);
                    // A read error or a closed port ends the wait early and falls through to the
                    // WRONG or TIMEOUT outcome below.
                    break;
                }
            }
            // Some bytes with no accepted packet gives WRONG, and no bytes at all gives TIMEOUT.
            if (totalReadBytes != 0)
            {
                writeFlow.Result = WriteResult.WRONG;// 数据包不完整
            }
            else
            {
                writeFlow.Result = WriteResult.TIMEOUT;
            }
            this.Logger.Debug("通信失败:" + writeFlow.Result.ToString());
        }
        /// <summary>
        /// 初始化设备，建立串口类及状态类的对应
        /// </summary>
        private WriteResult InitObviRiaDevices()
        {
            // Stays NO_DEVICE unless a port answers the wake-up, which gives SUCCESS, or no port
            // is listed while a CP210x entity exists, which gives NO_DRIVER.
            WriteResult result = WriteResult.NO_DEVICE;
            List<string> portNames = new List<string>();
            try
            {
                // The WMI query keeps ports whose description contains "cp210" in any case;
                // finding none is thrown on purpose so that the catch takes the fallback path.
                ManagementObjectSearcher searcher = new ManagementObjectSearcher("Select * from Win32_SerialPort");
                portNames = (from mo in searcher.Get().OfType<ManagementObject>()
                             where mo["Description"].ToString().ToLower().Contains("cp210")
                             select mo["DeviceID"].ToString()).ToList();
                if (!portNames.Any())
                    throw new Exception("Win32_SerialPort中未找到CP210X的设备");
            }
            catch (Exception ex)
            {
                Logger.Warn(ex.Message);
                // The fallback lists every port name except COM1 and then drops the names in the
                // comma-separated DisablePortNames; that list applies only on this path, and names
                // are compared exactly as they are split.
                portNames = SerialPort.GetPortNames().Where(s => s != "COM1").ToList();
                if (!string.IsNullOrEmpty(this.DeviceConfig.DisablePortNames))
                {
                    string[] disablePortNames = this.DeviceConfig.DisablePortNames.Split(',');
                    portNames.RemoveAll(portName => disablePortNames.Contains(portName));
                }
            }
            if (!portNames.Any())
            {
                Logger.Warn("未找到巡更串口");
                // An attached CP210x entity with no listed port turns the result into NO_DRIVER.
                if (ExistsCp210xDevice())
                    result = WriteResult.NO_DRIVER;
            }
            else
            {
                // Every listed port is probed, so several devices may be added; a port that
                // answers stays open and belongs to its ObviriaDevice.
                foreach (var portName in portNames)
                {
                    SerialPort port = null;
                    try
                    {
                        Logger.Debug("正在检测串口: " + portName);
                        // Ports open at the configured baud rate with 8 data bits, no parity and
                        // one stop bit.
                        port = new SerialPort(portName, this.DeviceConfig.BautRate, Parity.None, 8, StopBits.One);
                        port.Open();
                        bool isFound = false;
                        WakeUp wakeUp = new WakeUp();
                        // Each of up to TryCount wake-ups waits up to WaitTime ms for an answer,
                        // polling every 10 ms.
                        for (int i = 0; i < wakeUp.TryCount; i++)
                        {
                            port.Write(wakeUp.Output.Source, 0, wakeUp.Output.Source.Length);
                            DateTime sendTime = DateTime.Now;
                            while ((DateTime.Now.Subtract(sendTime)).TotalMilliseconds < wakeUp.WaitTime)
                            {
                                if (port.BytesToRead != 0)
                                {
                                    byte[] buffer = new byte[port.BytesToRead];
                                    port.Read(buffer, 0, buffer.Length);
                                    // Each chunk read is compared on its own with the expected
                                    // wake-up reply as hex text, so a reply split across two reads
                                    // does not match.
                                    if (buffer.Length >= 1 && ByteConverter.ByteToHexString(buffer) == ByteConverter.ByteToHexString(wakeUp.Input.Source))
                                    {
                                        ObviriaDevice obviriaDevice = new ObviriaDevice(port);
                                        obviriaDevice.UpdateCommTime();
                                        // 设备列表中加入该设备并记录唤醒时间
                                        this.ObviriaDevices.Add(obviriaDevice);
                                        result = WriteResult.SUCCESS;
                                        isFound = true;
                                        Logger.Debug("添加了一个巡更设备: 端口" + port.PortName);
                                        break;
                                    }
                                }
                                Thread.Sleep(10);
                            }
                            if (isFound)
                                break;
                        }
                        // A port that never answered is closed so that a later scan can open it
                        // again.
                        if (!isFound) port.Close();
                    }
                    catch (Exception ex)
                    {
                        // A port that fails to open, write or read is logged, closed and skipped.
                        Logger.Debug(ex.ToString());
                        try { port?.Close(); } catch (Exception) { }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// 判断是否存在cp210x设备，以此判断是否安装了cp210x驱动
        /// </summary>
        /// <returns></returns>
        private bool ExistsCp210xDevice()
        {
            ManagementObjectSearcher searcher = new ManagementObjectSearcher("Select * from Win32_PnPEntity");
            // Entries without a name drop out, because the null-conditional chain yields null and
            // not true for them.
            return (from mo in searcher.Get().OfType<ManagementObject>()
                    where mo["name"]?.ToString()?.ToLower()?.Contains("cp210") == true
                    select mo).Any();
        }
        /// <summary>
        /// 关闭设备端口
        /// </summary>
        public void CloseDevicePort()
        {
            if (this.ObviriaDevices == null)
            {
                return;
            }
            // A port that fails to close is logged and the rest are still closed; the list is
            // cleared in every case, so the next write scans again.
            foreach (var device in this.ObviriaDevices)
            {
                try
                {
                    device.SerialPort.Close();
                }
                catch (Exception ex)
                {
                    Logger.Error(ex);
                    continue;
                }
            }
            this.ObviriaDevices.Clear();
        }
        /// <summary>
        /// 设置巡更配置
        /// </summary>
        /// <param name="config">配置类</param>
        public void SetDeviceConfig(ObviriaDeviceConfig config)
        {
            // Bounds are inclusive: 200 and 10000 pass, while 150 throws and leaves the old config
            // in place.
            if (config.ConnectTime < 200 || config.ConnectTime > 10000)
            {
                throw new System.Exception("连接设备等待时间必须在200-10000毫秒之间");
            }
            // 波特率改变，则更新已开启端口的波特率
            if (this.DeviceConfig.BautRate != config.BautRate)
            {
                if (this.ObviriaDevices != null)
                {
                    foreach (var obviriaDevice in this.ObviriaDevices)
                    {
                        if (obviriaDevice.SerialPort.BaudRate != config.BautRate)
                            obviriaDevice.SerialPort.BaudRate = config.BautRate;
                    }
                }
            }
            this.DeviceConfig = config;
        }

        internal bool IsVersion2
        {
            // Reads the configured DeviceVersion and not anything queried from the device.
            get { return this.DeviceConfig.DeviceVersion == DeviceVersion.V2; }
        }
    }

}
