namespace FennoVex.Core.SAL.Abstraction.Exceptions
{
    /// <summary>
    /// The server is switched off.
    /// </summary>
    public class ServerDisabledException : ServerAccessException
    {
        public ServerDisabledException(string message, string correlationId) : base(message, correlationId)
        {
        }
    }
}
