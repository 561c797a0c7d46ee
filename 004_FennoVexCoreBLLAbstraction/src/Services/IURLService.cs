/*
 * Exposes one read-only URL string.
 */
namespace FennoVex.Core.BLL.Abstraction.Services
{
    public interface IURLService
    {
        string UrlString { get; }
    }
}
