namespace FennoVex.Core.SAL.Abstraction.Exceptions
{
    /// <summary>
    /// The SMS code is wrong.
    /// </summary>
    public class InvalidSmsCodeException : RemoteSyncException
    {
        public InvalidSmsCodeException(string message, string correlationId) : base(message, correlationId)
        {
        }
    }
}
