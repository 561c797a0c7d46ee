namespace FennoVex.Core.SAL.Abstraction.Exceptions
{
    /// <summary>
    /// A user with this login is already registered.
    /// </summary>
    public class UserAlreadyExistsException : RemoteSyncException
    {
        public UserAlreadyExistsException()
        {
        }

        public UserAlreadyExistsException(string message) : base(message)
        {
        }

        public UserAlreadyExistsException(string message, string correlationId) : base(message, correlationId)
        {
        }
    }
}
