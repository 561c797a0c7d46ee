/*
 * Contract that checks a password string and answers with a boolean.
 */
namespace FennoVex.Core.BLL.Abstraction
{
    public interface IPasswordValidationService
    {
        bool Validate(string password);
    }
}
