using MvvmCross.Plugins.Messenger;

namespace FennoVex.Core.MvvmCore
{
    /// <summary>
    /// Closes the support screen on the back button.
    /// </summary>
    public class SupportCloseOnBackMessage : MvxMessage
    {
        public SupportCloseOnBackMessage(object sender) : base(sender)
        {
        }
    }
}
