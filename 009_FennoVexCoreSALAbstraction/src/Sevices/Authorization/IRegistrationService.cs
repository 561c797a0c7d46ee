/*
 * Account registration calls: set a PIN, sign up with login, password and a phone confirmed by SMS
 * code, or sign up with a Facebook token that returns a TokenResponse.
 */
using FennoVex.Core.SAL.Abstraction.Dto;
using System.Threading.Tasks;

namespace FennoVex.Core.SAL.Abstraction.Sevices.Authorization
{
    public interface IRegistrationService
    {
        Task RegisterPin(string pin);
        Task RegisterAsync(string login, string password, string phoneNumber, string smsVerificationCode, string referralCode = null);
        /// <summary>
        /// newUserAllowed defaults to false; referralCode is optional in both sign-up forms.
        /// </summary>
        Task<TokenResponse> RegisterFacebook(string token, bool newUserAllowed = false, string referralCode = null);
    }
}
