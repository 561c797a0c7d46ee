using MvvmCross.Plugins.Messenger;

namespace FennoVex.Core.MvvmCore
{
    /// <summary>
    /// Published when the help dialog closes.
    /// </summary>
    public class HelpDialogClosedMessage : MvxMessage
    {
        public HelpDialogClosedMessage(object sender) : base(sender)
        {
        }
    }
}
