using System.Threading.Tasks;

using FennoVex.Core.MvvmCore;

namespace FennoVex.Droid.FCM
{
	/// <summary>
	/// The core's token service, handed on to the Firebase token refresher.
	/// </summary>
	public class TokenRefresherWrapper : IFCMTokenService
	{
		public Task RefreshTokenAsync()
		{
			return TokenRefresher.Instance.RefreshAsync();
		}

		public Task DeactivateTokenAsync()
		{
			return TokenRefresher.Instance.DeactivateFCMTokenAsync();
		}
	}
}
