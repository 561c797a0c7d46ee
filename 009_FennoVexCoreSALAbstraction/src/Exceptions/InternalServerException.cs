namespace FennoVex.Core.SAL.Abstraction.Exceptions
{
    /// <summary>
    /// The server failed with an internal error.
    /// </summary>
    public class InternalServerException : ServerAccessException
    {
        public InternalServerException(string message, string correlationId) : base(message, correlationId)
        {
        }
    }
}
