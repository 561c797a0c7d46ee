namespace FennoVex.Core.SAL.Abstraction.Exceptions.Authorization
{
    /// <summary>
    /// The token is missing, expired or revoked.
    /// </summary>
    public class UnauthorizedException : ServerAccessException
    {
        public UnauthorizedException(string message, string correlationId) : base(message, correlationId)
        {
        }
    }
}
