using MvvmCross.Plugins.Messenger;

namespace FennoVex.Core.MvvmCore
{
    /// <summary>
    /// Published when the support screen may close and the menu item to open next.
    /// </summary>
    public class SupportCloseMessage : MvxMessage
    {
        public SupportCloseMessage(object sender, MenuItemViewModel menuItem) : base(sender)
        {
            MenuItem = menuItem;
        }

        public MenuItemViewModel MenuItem { get; }
    }
}
