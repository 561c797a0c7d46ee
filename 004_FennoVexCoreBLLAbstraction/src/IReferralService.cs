namespace FennoVex.Core.BLL.Abstraction
{
    using System.Threading.Tasks;
    using FennoVex.Core.BLL.Abstraction.Models;

    /// <summary>
    /// Referral service.
    /// </summary>
    public interface IReferralService
    {
        /// <summary>
        /// Filled once FetchReferralCodeAsync has completed.
        /// </summary>
        string ReferralCode { get; }

        /// <summary>
        /// Fetch referral code.
        /// </summary>
        Task FetchReferralCodeAsync();

        /// <summary>
        /// Send invitation.
        /// </summary>
        Task SendInvitationAsync(string email);

        /// <summary>
        /// Check promo code.
        /// </summary>
        Task CheckCodeAsync(string code);
    }
}
