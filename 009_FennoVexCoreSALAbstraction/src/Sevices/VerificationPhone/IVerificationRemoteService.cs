/*
 * Phone verification with cancellation: request a code, submit one and get a boolean result, or
 * read PhoneNumberVerificationSettingsDto. It shares its interface name with the one in the
 * Verification namespace, so files importing both must qualify it.
 */
using FennoVex.Core.SAL.Abstraction.Dto;

using System.Threading;
using System.Threading.Tasks;

namespace FennoVex.Core.SAL.Abstraction.Sevices.VerificationPhone
{
    public interface IVerificationRemoteService
    {
        Task RequestCodeAsync(string phoneNumber, CancellationToken ct);
        Task<bool> SendVerificationCodeAsync(string phoneNumber, string code, CancellationToken ct);

        Task<PhoneNumberVerificationSettingsDto> RetrieveSettingsAsync(CancellationToken ct);
    }
}
