/*
 * Dialog view model that publishes a DialogOpenMessage as soon as it is constructed and offers two
 * commands. One opens QiwiWalletViewModel with ReturnToPrev set and then closes the dialog, while
 * the other only closes it. The view supplies CloseAction and calls DialogClosedMessage so
 * listeners get the matching close message.
 */
using FennoVex.Core.MvvmCore;
using FennoVex.Core.MvvmCore.Messages;
using FennoVex.Core.MvvmCore.ViewModels.Navigation;
using MvvmCross.Core.ViewModels;
using System;

namespace FennoVex.Core.MvvmCore.ViewModels.QiwiWallet
{
    public class QIWIWalletBindingViewModel : BaseViewModel
    {
        IMvxCommand _closeCommand;
        IMvxCommand _qiwiWalletBindingCommand;

        public Action CloseAction;

        public QIWIWalletBindingViewModel(ConstructorParameters baseParameter) : base(baseParameter)
        {
            Messenger.Publish(new DialogOpenMessage(this));
        }

        private void QIWIWalletBinding()
        {
            var navigation = new QIWIWalletNavigation()
            {
                ReturnToPrev = true
            };

            ShowViewModel<QiwiWalletViewModel>(navigation);
            // CloseAction is invoked here without a null check, unlike in Close, so the view must
            // assign it before this command can run.
            CloseAction();
        }

        public void DialogClosedMessage()
        {
            Messenger.Publish(new DialogClosedMessage(this));
        }

        void Close()
        {
            CloseAction?.Invoke();
        }

        public IMvxCommand QIWIWalletBindingCommand => _qiwiWalletBindingCommand ?? (_qiwiWalletBindingCommand = new MvxCommand(QIWIWalletBinding));
        public IMvxCommand CloseCommand => _closeCommand ?? (_closeCommand = new MvxCommand(Close));
    }
}
