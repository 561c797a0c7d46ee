/*
 * Event data for REST messages. It holds either a plain message or an exception whose Message is
 * copied, each with an optional title.
 */
namespace FennoVex.Core.SAL.Abstraction.Rest
{
    using System;

    public class RestMessageEventArgs : EventArgs
    {
        public string Title { get; private set; }
        public string Message { get; private set; }
        public Exception Exception { get; private set; }

        public RestMessageEventArgs(string msg, string title = "")
        {
            Title = title;
            Message = msg;
            Exception = null;
        }

        public RestMessageEventArgs(Exception ex, string title = "")
        {
            Title = title;
            Exception = ex;
            // ex must be non-null, because its message is read and copied here at construction.
            Message = ex.Message;
        }
    }
}
