/*
 * Asynchronously checks whether a phone number string is valid.
 */
using System.Threading.Tasks;

namespace MvvmCore.Helpers.PhoneNumber
{
    public interface IPhoneNumberValidator
    {
        Task<bool> IsPhoneValidAsync(string phoneNumber);
    }
}
