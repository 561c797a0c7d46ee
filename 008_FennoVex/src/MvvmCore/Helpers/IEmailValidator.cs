/*
 * Checks an email string, returning true or false.
 */
namespace MvvmCore.Helpers
{
    public interface IEmailValidator
    {
        bool ValidateEmail(string email);
    }
}
