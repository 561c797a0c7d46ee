/*
 * Sends a code to a phone number, checks a code for that number and returns true or false, and
 * fetches the verification settings; every call can be cancelled.
 */
using FennoVex.Core.BLL.Abstraction.Models;
using System.Threading;
using System.Threading.Tasks;

namespace FennoVex.Core.BLL.Abstraction.Services
{
    public interface IVerificationService
    {
        Task SendCodeAsync(string phoneNumber, CancellationToken ct = default);
        Task<bool> VerifyCodeAsync(string phoneNumber, string code, CancellationToken ct = default);
        Task<PhoneNumberVerificationSettings> RetrieveSettingsAsync(CancellationToken ct = default);
    }
}
