/*
 * Immutable event data that pairs an unread message count with an exception; the properties have
 * no setters, so both are fixed at construction.
 */
using System;

namespace FennoVex.Core.BLL.Abstraction.Models
{
    public class InfoMessagesDataEventArgs
    {
        public InfoMessagesDataEventArgs(int unreadMessagesCount, Exception exception)
        {
            UnreadMessagesCount = unreadMessagesCount;
            Exception = exception;
        }

        public int UnreadMessagesCount { get; }

        public Exception Exception { get; }
    }
}
