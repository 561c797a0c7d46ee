namespace FennoVex.Core.SAL.Abstraction
{
    /// <summary>
    /// Creates clients on the platform's native handler.
    /// </summary>
    public interface IModernHttpClientCreator : IHttpClientCreator
    {
    }
}
