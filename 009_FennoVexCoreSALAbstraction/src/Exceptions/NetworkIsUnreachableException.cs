/*
 * Network-unreachable error. It is a ServerAccessException, so broader server-access handlers
 * catch it.
 */
namespace FennoVex.Core.SAL.Abstraction.Exceptions
{
    public class NetworkIsUnreachableException : ServerAccessException
    {
        public NetworkIsUnreachableException() : base()
        {
        }
        public NetworkIsUnreachableException(string message) : base(message)
        {
        }

        /// <summary>
        /// Factory shorthand that lets callers write throw NetworkIsUnreachableException.New(msg).
        /// </summary>
        public static NetworkIsUnreachableException New(string message)
        {
            return new NetworkIsUnreachableException(message);
        }
    }
}
