/*
 * Exposes the classified status of a web exception produced through the adapter creator.
 */
namespace FennoVex.Core.SAL.Abstraction.Exceptions.WebException
{
    public interface IWebExceptionAdapter
    {
        WebExceptionAdaptingStatus Status { get; }
    }
}
