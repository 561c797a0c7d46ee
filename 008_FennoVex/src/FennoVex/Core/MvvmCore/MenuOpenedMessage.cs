using MvvmCross.Plugins.Messenger;

namespace FennoVex.Core.MvvmCore
{
    /// <summary>
    /// Published when the side menu opens.
    /// </summary>
    public class MenuOpenedMessage : MvxMessage
    {
        public MenuOpenedMessage(object sender) : base(sender)
        {
        }
    }
}
