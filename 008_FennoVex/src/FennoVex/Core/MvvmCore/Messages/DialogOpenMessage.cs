/*
 * Messenger message with no payload, published when a dialog opens.
 */
using MvvmCross.Plugins.Messenger;

namespace FennoVex.Core.MvvmCore.Messages
{
    public class DialogOpenMessage : MvxMessage
    {
        public DialogOpenMessage(object sender) : base(sender)
        {
        }
    }
}
