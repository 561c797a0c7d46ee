/*
 * Factory contract whose Create returns an IFxHttpClient for sending HTTP requests.
 */
namespace FennoVex.Core.SAL.Abstraction
{
    public interface IHttpClientCreator
    {
        IFxHttpClient Create();
    }
}
