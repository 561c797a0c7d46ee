namespace FennoVex.Core.SAL.Abstraction.Exceptions
{
    /// <summary>
    /// The service cannot take the request now.
    /// </summary>
    public class ServiceUnavaliableException : ServerAccessException
    {
        public ServiceUnavaliableException(string message, string correlationId) : base(message, correlationId)
        {
        }
    }
}
