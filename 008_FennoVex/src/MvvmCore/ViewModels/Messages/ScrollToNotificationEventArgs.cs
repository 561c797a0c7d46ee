/*
 * Carries the list position a view should scroll to for a notification.
 */
namespace MvvmCore.ViewModels.Messages
{
    public class ScrollToNotificationEventArgs
    {
        public ScrollToNotificationEventArgs(int position)
        {
            Position = position;
        }

        public int Position{ get;}
    }
}
