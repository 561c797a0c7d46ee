/*
 * Implements both the social-network logout and the add-funds analytics event, backed by a
 * Facebook AppEventsLogger that Init must create before SendAddFundEvent is used.
 */
using System;
using Xamarin.Facebook.AppEvents;
using Xamarin.Facebook.Login;
using FennoVex.Core.BLL.Abstraction;
using FennoVex.Core.AL.Abstraction;
using MvvmCross.Platform;

namespace FennoVex.Droid
{
	public class DevSocialNetworkService : ISocialNetworkService, IAnalyticsLogger
	{
		private AppEventsLogger _logger;

		public DevSocialNetworkService()
		{
		}

		public void LogOut()
		{
			LoginManager.Instance.LogOut();
		}

		public void SendAddFundEvent(decimal amount, string currencyName)
		{
			// SendAddFundEvent throws until Init has run on this same instance; Setup registers
			// the type with RegisterType, so each Resolve gives a fresh, uninitialised object.
			if (_logger == null)
			{
				throw new NullReferenceException("Facebook analytics logger is null");
			}
			
			// The purchase is reported through Mvx.Trace; _logger is only checked for presence
			// here.
			Mvx.Trace("Success purchase: " + amount + " " + currencyName);
		}

		public void Init(object data = null)
		{
			if (data == null)
			{
				throw new ArgumentNullException(nameof(data));
			}

			// A non-Context argument passes null to NewLogger through the as cast.
			_logger = AppEventsLogger.NewLogger(data as Android.Content.Context);
		}
	}
}
