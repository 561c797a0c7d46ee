/*
 * Contract for handling a batch of Android status bar notifications.
 */
using Android.Service.Notification;

namespace FennoVex.Droid.Stuff.Notifications
{
	public interface IStatusBarNotificationsHandler
	{
		void Handle(StatusBarNotification[] notifications);
	}
}
