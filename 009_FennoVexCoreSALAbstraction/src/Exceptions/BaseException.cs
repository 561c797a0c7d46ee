namespace FennoVex.Core.SAL.Abstraction.Exceptions
{
    using System;

    /// <summary>
    /// Base of the exceptions that a server call ends in; carries the correlation id of the reply.
    /// </summary>
    public class BaseException : Exception
    {
        public BaseException()
        {
        }

        public BaseException(string message) : base(message)
        {
        }

        public BaseException(string message, string correlationId) : base(message)
        {
            CorrelationId = correlationId;
        }

        public BaseException(string message, Exception innerException) : base(message, innerException)
        {
        }

        public string CorrelationId { get; }
    }
}
