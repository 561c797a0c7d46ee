/*
 * Server trust failure with a fixed message, catchable as a ServerAccessException.
 */
namespace FennoVex.Core.SAL.Abstraction.Exceptions
{
    public class ServerTrustFailureException : ServerAccessException
    {
        private const string _message = "Server trust failure exception";

        public ServerTrustFailureException() : base(_message) { }
    }
}
