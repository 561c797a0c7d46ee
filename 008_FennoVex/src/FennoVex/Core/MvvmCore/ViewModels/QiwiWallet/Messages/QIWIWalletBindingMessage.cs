/*
 * Messenger message with no payload beyond its sender, so its type alone is the signal.
 */
using MvvmCross.Plugins.Messenger;

namespace FennoVex.Core.MvvmCore.ViewModels.QiwiWallet.Messages
{
    public class QIWIWalletBindingMessage : MvxMessage
    {
        public QIWIWalletBindingMessage(object sender) : base(sender) { }
    }
}
