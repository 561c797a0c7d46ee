/*
 * Turns a System.Net.WebException into an adapter that reports its classified status.
 */
namespace FennoVex.Core.SAL.Abstraction.Exceptions.WebException
{
    public interface IWebExceptionAdapterCreator
    {
        IWebExceptionAdapter Create(System.Net.WebException webException);
    }
}
