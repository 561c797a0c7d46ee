/*
 * Chooses which IHttpClientCreator to use for a given request URL.
 */
namespace FennoVex.Core.SAL.Abstraction
{
    public interface IHttpClientCreatorSwitcher
    {
        IHttpClientCreator GetAppropriateHttpClientCreator(string url);
    }
}
