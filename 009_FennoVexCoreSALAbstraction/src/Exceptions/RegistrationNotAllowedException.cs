namespace FennoVex.Core.SAL.Abstraction.Exceptions
{
    using FennoVex.ApiShared.DTO;

    /// <summary>
    /// A new user may not register this way, e.g. before accepting the EULA.
    /// </summary>
    public class RegistrationNotAllowedException : RemoteSyncException
    {
        public RegistrationNotAllowedException(string message, ErrorModel error, string correlationId) : base(message, error, correlationId)
        {
        }
    }
}
