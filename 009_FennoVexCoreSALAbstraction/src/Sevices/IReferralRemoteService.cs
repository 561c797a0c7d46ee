/*
 * Referral calls: get a referral code, send an invitation to an email, and check a code.
 */
using System.Threading.Tasks;

namespace FennoVex.Core.SAL.Abstraction.Sevices
{
    public interface IReferralRemoteService
    {
        Task<string> GetReferralCodeAsync();
        Task SendInvitationAsync(string email);
        Task CheckCodeAsync(string code);
    }
}
