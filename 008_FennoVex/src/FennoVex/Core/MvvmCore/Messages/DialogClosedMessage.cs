/*
 * Messenger message with no payload, published when a dialog closes.
 */
using MvvmCross.Plugins.Messenger;

namespace FennoVex.Core.MvvmCore.Messages
{
    public class DialogClosedMessage : MvxMessage
    {
        public DialogClosedMessage(object sender) : base(sender)
        {
        }
    }
}
