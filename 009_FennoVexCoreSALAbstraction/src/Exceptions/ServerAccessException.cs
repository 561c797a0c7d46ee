namespace FennoVex.Core.SAL.Abstraction.Exceptions
{
    using System;

    /// <summary>
    /// The server could not be reached or refused the request as a whole. Failures in a row share
    /// a GroupId, so the user is told once.
    /// </summary>
    public class ServerAccessException : BaseException
    {
        public ServerAccessException()
        {
        }

        public ServerAccessException(string message) : base(message)
        {
        }

        public ServerAccessException(string message, string correlationId) : base(message, correlationId)
        {
        }

        public ServerAccessException(string message, Exception innerException) : base(message, innerException)
        {
        }

        public Guid GroupId { get; set; }
    }
}
