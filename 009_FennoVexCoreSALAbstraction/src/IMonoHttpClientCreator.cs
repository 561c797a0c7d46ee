namespace FennoVex.Core.SAL.Abstraction
{
    /// <summary>
    /// Creates clients on the managed HttpClientHandler.
    /// </summary>
    public interface IMonoHttpClientCreator : IHttpClientCreator
    {
    }
}
