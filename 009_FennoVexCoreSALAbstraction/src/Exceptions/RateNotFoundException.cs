namespace FennoVex.Core.SAL.Abstraction.Exceptions
{
    /// <summary>
    /// No rate is known for the currency.
    /// </summary>
    public class RateNotFoundException : RemoteSyncException
    {
        public RateNotFoundException(string message, string correlationId) : base(message, correlationId)
        {
        }
    }
}
