/*
 * Returns one string through a parameterless Get call.
 */
namespace FennoVex.Core.MvvmCore.Services
{
    public interface ILanguageStringService
    {
        string Get();
    }
}
