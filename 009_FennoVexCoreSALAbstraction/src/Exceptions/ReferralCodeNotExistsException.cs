namespace FennoVex.Core.SAL.Abstraction.Exceptions
{
    /// <summary>
    /// The referral code does not exist.
    /// </summary>
    public class ReferralCodeNotExistsException : RemoteSyncException
    {
        public ReferralCodeNotExistsException(string message, string correlationId) : base(message, correlationId)
        {
        }
    }
}
