using System.Threading.Tasks;

namespace FennoVex.Core.MvvmCore
{
    /// <summary>
    /// The device's push-notification token: sent to the server after sign-in, dropped on
    /// logout.
    /// </summary>
    public interface IFCMTokenService
    {
        Task RefreshTokenAsync();

        Task DeactivateTokenAsync();
    }
}
