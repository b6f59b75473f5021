/*
 * Turns device frames and WriteFlow objects into one another and checks their outcome.
 * ParseToWriteFlow reads the reply byte at index 1 and maps it to a CommandType. It parses the
 * frame with DeviceInput.TryParse and builds the matching WriteFlow subclass. The received input
 * is attached, the result is marked as a success, and a new data-less Output is set.
 * GetOutputHexString renders a flow's outgoing frame as hex text. CheckOrThrow runs the flow's own
 * Check and throws a WriteFlowException when that fails.
 */
using System;

namespace DravaRo
{
    public static class WriteFlowExtension
    {
        /// <summary>
        /// 读取原始报文的16进制字符串
        /// </summary>
        /// <param name="writeFlow"></param>
        /// <returns></returns>
        public static string GetOutputHexString(this WriteFlow writeFlow)
        {
            // A null writeFlow, or a flow whose Output was never assigned, fails with a
            // NullReferenceException before ByteConverter is called.
            return ByteConverter.ByteToHexString(writeFlow.Output.Source, "");
        }
        /// <summary>
        /// 解码设备的成功上送报文
        /// </summary>
        /// <param name="recvBytes"></param>
        /// <returns></returns>
        public static WriteFlow ParseToWriteFlow(this byte[] recvBytes)
        {
            // The expected type comes from the frame's own reply byte; a byte no command has gives
            // null.
            CommandType? type = recvBytes?.Length > 1 ? recvBytes[1].GetInputCommandType() : null;
            // The lifted comparison is false for a null array and for arrays of length 0 or 1, so
            // the type stays null. For example, a one-byte frame ends here with null.
            if (type == null) return null;
            // TryParse is given the expected type. When it yields null, the frame is rejected and
            // no flow is built.
            var recv = DeviceInput.TryParse(recvBytes, type.Value);
            if (recv == null) return null;
            WriteFlow flow = null;
            // A CommandType value with no case here behaves like the empty cases below and leaves
            // flow null.
            switch (type)
            {
                case CommandType.TEST_LED:
                    flow = new TestLed();
                    break;
                case CommandType.TEST_BUZZER:
                    flow = new TestBuzzer();
                    break;
                case CommandType.GET_SINGLE_READ:
                    flow = new GetSingleRead();
                    break;
                case CommandType.GET_CARD_COUNT:
                    flow = new GetCardCount();
                    break;
                case CommandType.GET_CARD_RECORD:
                    // Placeholder index and values in these cases only pick the flow type; Output
                    // is replaced below with a data-less frame.
                    flow = new GetCardRecord(0);
                    break;
                case CommandType.CLEAR_CARD_RECORD:
                    flow = new ClearCardRecord();
                    break;
                case CommandType.GET_HIT_COUNT:
                    flow = new GetHitCount();
                    break;
                case CommandType.GET_HIT_RECORD:
                    flow = new GetHitRecord(0);
                    break;
                case CommandType.CLEAR_HIT_RECORD:
                    flow = new ClearHitRecord();
                    break;
                case CommandType.SET_DEVICE_TIME:
                    flow = new SetDeviceTime(DateTime.Now);
                    break;
                case CommandType.GET_DEVICE_TIME:
                    flow = new GetDeviceTime();
                    break;
                case CommandType.SET_ALARM:
                    flow = new SetAlarm(0, TimeSpan.MinValue);
                    break;
                case CommandType.CLEAR_ALARM:
                    flow = new ClearAlarm();
                    break;
                case CommandType.SET_DEVICE_ID:
                    flow = new SetDeviceID("0000000000");
                    break;
                case CommandType.GET_DEVICE_ID:
                    flow = new GetDeviceID();
                    break;
                case CommandType.CLEAR_DEVICE_ID:
                    flow = new ClearDeviceID();
                    break;
                case CommandType.SET_DEVICE_TYPE:
                    flow = new SetDeviceType("");
                    break;
                case CommandType.GET_DEVICE_TYPE:
                    flow = new GetDeviceType();
                    break;
                case CommandType.CLEAR_DEVICE_TYPE:
                    flow = new ClearDeviceType();
                    break;
                case CommandType.GET_PATROLLER_COUNT:
                    // A GET_PATROLLER_COUNT reply is decoded by GetEmployeeCount.
                    flow = new GetEmployeeCount();
                    break;
                // These commands leave flow null, so the method returns null for them.
                case CommandType.SET_PATROLLER_COUNT:
                    break;
                case CommandType.SET_PATROLLER_INFO:
                    break;
                case CommandType.GET_PATROLLER_INFO:
                    break;
                case CommandType.CLEAR_PATROLLER_INFO:
                    break;
                case CommandType.GET_ROUTE_COUNT:
                    break;
                case CommandType.SET_ROUTE_COUNT:
                    break;
                case CommandType.GET_PLACE_COUNT:
                    break;
                case CommandType.SET_PLACE_COUNT:
                    break;
                case CommandType.SET_PLACE_INFO:
                    break;
                case CommandType.GET_PLACE_INFO:
                    break;
                case CommandType.CLEAR_PLACE_INFO:
                    break;
                case CommandType.SET_DEVICE_VERSION:
                    break;
                case CommandType.GET_DEVICE_VERSION:
                    break;
                case CommandType.CLEAR_DEVICE_VERSION:
                    break;
                case CommandType.SET_COMPANY_NAME:
                    break;
                case CommandType.GET_COMPANY_NAME:
                    break;
                case CommandType.CLEAR_COMPANY_NAME:
                    break;
                case CommandType.SET_COMPANY_PHONE:
                    break;
                case CommandType.GET_COMPANY_PHONE:
                    break;
                case CommandType.CLEAR_COMPANY_PHONE:
                    break;
                case CommandType.CLEAR_CHIP:
                    break;
                case CommandType.SET_SIM:
                    flow = new SetSIM("12345678901234567890");
                    break;
                case CommandType.GET_SIM:
                    flow = new GetSIM();
                    break;
                case CommandType.CLEAR_SIM:
                    flow = new ClearSIM();
                    break;
            }
            // Output is rebuilt without data, so its frame does not match the one originally sent.
            if (flow != null)
            {
                // Attaching the parsed input lets the flow's getters decode it. For example,
                // GetDeviceTime.DeviceTime reads Input.Data after its own length check.
                flow.Input = recv;
                // Result is set directly and Check is not called here. Getters that call Check,
                // such as DeviceTime or IMEI, still verify the data length themselves.
                flow.Result = WriteResult.SUCCESS;
                // type.Value cannot throw here, because a null type already returned at the first
                // guard.
                flow.Output = new DeviceOutput(type.Value);
            }

            // The caller receives null for unknown or rejected frames, and for commands with no
            // flow class.
            return flow;
        }

        /// <summary>
        /// 检查通信流程结果，不符合预期时抛出异常
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="writeFlow"></param>
        /// <param name="readDataLength"></param>
        /// <returns></returns>
        public static T CheckOrThrow<T>(this T writeFlow, int readDataLength = -1) where T : WriteFlow
        {
            // The exception carries ResultText, which reflects the Result set by Check.
            if (!writeFlow.Check(readDataLength)) throw new WriteFlowException(writeFlow, writeFlow.ResultText);
            // The same instance is returned as its own type T, so a property read can follow the
            // call without a cast. The readDataLength value, -1 by default, is passed through
            // unchanged, though an override may ignore it. GetState.Check, for example, always
            // checks against 19 bytes.
            return writeFlow;
        }
    }
}
