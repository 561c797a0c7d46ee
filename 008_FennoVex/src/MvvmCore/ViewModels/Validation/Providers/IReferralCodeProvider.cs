/*
 * Exposes one async step that validates a referral code and returns no value.
 */
using System.Threading.Tasks;
using FennoVex.Core.MvvmCore;

namespace MvvmCore.ViewModels.Validation.Providers
{
    public interface IReferralCodeProvider
    {
        Task ValidateReferralCode();
    }
}
