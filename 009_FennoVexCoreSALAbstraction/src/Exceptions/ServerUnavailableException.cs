namespace FennoVex.Core.SAL.Abstraction.Exceptions
{
    using System;

    /// <summary>
    /// The server did not answer in time or sent a reply that cannot be read.
    /// </summary>
    public class ServerUnavailableException : ServerAccessException
    {
        public ServerUnavailableException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
