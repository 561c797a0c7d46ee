namespace FennoVex.Core.SAL.Abstraction.Exceptions.Authorization
{
    /// <summary>
    /// The login or the password is wrong.
    /// </summary>
    public class WrongCredentialsException : ServerAccessException
    {
        public WrongCredentialsException(string message, string correlationId) : base(message, correlationId)
        {
        }
    }
}
