/*
 * Exposes a single URL as a string through UrlString.
 */
namespace FennoVex.Core.SAL.Abstraction.Sevices
{
    public interface IUrlProvider
    {
        string UrlString { get; }
    }
}
