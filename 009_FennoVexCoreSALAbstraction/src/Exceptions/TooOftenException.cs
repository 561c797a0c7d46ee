namespace FennoVex.Core.SAL.Abstraction.Exceptions
{
    /// <summary>
    /// The same request came too soon after the last one.
    /// </summary>
    public class TooOftenException : RemoteSyncException
    {
        public TooOftenException(string message, string correlationId) : base(message, correlationId)
        {
        }
    }
}
