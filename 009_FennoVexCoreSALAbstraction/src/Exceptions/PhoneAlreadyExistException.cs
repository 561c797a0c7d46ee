namespace FennoVex.Core.SAL.Abstraction.Exceptions
{
    /// <summary>
    /// The phone number belongs to another user.
    /// </summary>
    public class PhoneAlreadyExistException : RemoteSyncException
    {
        public PhoneAlreadyExistException(string message, string correlationId) : base(message, correlationId)
        {
        }
    }
}
