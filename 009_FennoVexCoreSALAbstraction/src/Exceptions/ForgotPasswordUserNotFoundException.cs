namespace FennoVex.Core.SAL.Abstraction.Exceptions
{
    /// <summary>
    /// No user has this e-mail.
    /// </summary>
    public class ForgotPasswordUserNotFoundException : RemoteSyncException
    {
        public ForgotPasswordUserNotFoundException(string message, string correlationId) : base(message, correlationId)
        {
        }
    }
}
