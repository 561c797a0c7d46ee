/*
 * Published by QiwiWalletViewModel each time IsWalletExists is set, carrying the new value to
 * messenger subscribers.
 */
using MvvmCross.Plugins.Messenger;

namespace FennoVex.Core.MvvmCore.ViewModels.QiwiWallet.Messages
{
    public class QiwiWalletMessage : MvxMessage
    {
        public bool IsWalletExists { get; set; }

        public QiwiWalletMessage(object sender) : base(sender) { }
    }
}
