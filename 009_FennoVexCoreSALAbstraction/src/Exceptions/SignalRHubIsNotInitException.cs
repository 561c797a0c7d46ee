/*
 * Signals a SignalR hub that is not initialized; a plain Exception with an optional message.
 */
namespace FennoVex.Core.SAL.Abstraction.Exceptions
{
    using System;

    public class SignalRHubIsNotInitException : Exception
    {
        public SignalRHubIsNotInitException() : base()
        {
        }
        public SignalRHubIsNotInitException(string message) : base(message)
        {
        }
    }
}
