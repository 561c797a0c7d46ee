namespace FennoVex.Core.SAL.Abstraction.Exceptions
{
    /// <summary>
    /// The recipient of a transfer is unknown.
    /// </summary>
    public class TransferInvalidRecipientException : RemoteSyncException
    {
        public TransferInvalidRecipientException(string message, string correlationId) : base(message, correlationId)
        {
        }
    }
}
