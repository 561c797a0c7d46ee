namespace FennoVex.Core.SAL.Abstraction.Exceptions
{
    /// <summary>
    /// No news item has this id.
    /// </summary>
    public class NewsNotFoundExeption : RemoteSyncException
    {
        public NewsNotFoundExeption(string message, string correlationId) : base(message, correlationId)
        {
        }
    }
}
