/*
 * Phone number checks: an async test of the country code, an async lookup of the Country, a
 * synchronous plus-character normalizer and an async parse attempt.
 */
using FennoVex.Core.BLL.Abstraction.Models;
using System.Threading.Tasks;

namespace MvvmCore.Helpers.PhoneNumber
{
    public interface IPhoneNumberCodeValidator
    {
        Task<bool> IsCountryCodeValidAsync(string phoneNumber);
        Task<Country> GetCountryFromPhoneAsync(string phoneNumber);
        string NormalizePlusChars(string phoneNumber);
        Task<bool> TryParsePhoneNumberAsync(string phoneNumber);
    }
}
