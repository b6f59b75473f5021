/*
 * Exception that carries a WriteFlow and the flow's Result as read at construction; when no
 * message is given, the flow's ResultText becomes the message.
 */
using System;

namespace DravaRo
{
    public class WriteFlowException:System.Exception
    {
        public WriteFlow WriteFlow { get; set; }
        public WriteResult WriteFlowResult { get; set; }
        public WriteFlowException(WriteFlow writeFlow, string errorMessage = null):base(errorMessage??writeFlow.ResultText)
        {
            this.WriteFlow = writeFlow;
            this.WriteFlowResult = WriteFlow.Result;
        }
    }
}
