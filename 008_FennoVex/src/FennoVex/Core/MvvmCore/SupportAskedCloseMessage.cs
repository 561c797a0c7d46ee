using MvvmCross.Plugins.Messenger;

namespace FennoVex.Core.MvvmCore
{
    /// <summary>
    /// Asks the support screen whether it may close.
    /// </summary>
    public class SupportAskedCloseMessage : MvxMessage
    {
        public SupportAskedCloseMessage(object sender) : base(sender)
        {
        }
    }
}
