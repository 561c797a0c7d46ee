/*
 * Sends a phone code and checks one, with no cancellation; VerifyCodeAsync returns no true or
 * false result.
 */
using System.Threading.Tasks;

namespace FennoVex.Core.BLL.Abstraction.Services.Verification
{
    public interface IVerificationService
    {
        Task SendCodeAsync(string phoneNumber);
        Task VerifyCodeAsync(string phoneNumber, string code);
    }
}
