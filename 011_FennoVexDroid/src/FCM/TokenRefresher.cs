/*
 * Supplies Android Firebase token operations through a lazily created shared instance that passes
 * refreshes to the base class only after Enable has been called, and reads or deletes the instance
 * ID token on a thread-pool task.
 */
using System;
using System.Threading.Tasks;

using FennoVex.Core.BLL.Abstraction.Services.FCM;
using Firebase.Iid;

namespace FennoVex.Droid.FCM
{
	
	public class TokenRefresher : BaseTokenRefresher
	{
		private static TokenRefresher _instance;

		private bool _isEnabled; // whether to even try refreshing the token

		public static TokenRefresher Instance
		{
			get
			{
				if (_instance == null)
				{
					_instance = new TokenRefresher();
				}

				return _instance;
			}
		}

		public void Enable()
		{
			_isEnabled = true;
		}

		public async override Task RefreshAsync()
		{
			// Until Enable runs, refreshing does nothing, and nothing here turns it back off.
			if (_isEnabled)
			{
				await base.RefreshAsync();
			}
		}

		public async override Task DeactivateFCMTokenAsync()
		{
			// Task.Run keeps the synchronous Firebase call off the calling thread.
			await Task.Run(() =>
			{
				FirebaseInstanceId.Instance.DeleteInstanceId();
			});
		}

		public async override Task<string> GetFCMTokenAsync()
		{
			return await Task.Run(() => {
				return FirebaseInstanceId.Instance.Token;
			});
		}

	}


}
