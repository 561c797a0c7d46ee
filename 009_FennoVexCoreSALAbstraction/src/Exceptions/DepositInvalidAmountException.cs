namespace FennoVex.Core.SAL.Abstraction.Exceptions
{
    /// <summary>
    /// The deposit amount was refused.
    /// </summary>
    public class DepositInvalidAmountException : RemoteSyncException
    {
        public DepositInvalidAmountException(string message, string correlationId) : base(message, correlationId)
        {
        }
    }
}
