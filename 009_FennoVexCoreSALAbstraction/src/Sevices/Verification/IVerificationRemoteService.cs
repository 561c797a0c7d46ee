/*
 * Sends a code to a phone number and verifies a code given for that number.
 */
using System.Threading.Tasks;

namespace FennoVex.Core.SAL.Abstraction.Sevices.Verification
{
    public interface IVerificationRemoteService
    {
        Task SendCodeAsync(string phoneNumber);
        Task VerifyCodeAsync(string phoneNumber, string code);
    }
}
