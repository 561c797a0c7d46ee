/*
 * Wallet-binding dialog; on destroy it calls DialogClosedMessage before base teardown.
 */
using FennoVex.Core.MvvmCore.ViewModels.Exchange;
using FennoVex.Core.MvvmCore.ViewModels.QiwiWallet;

namespace FennoVex.Droid.Fragments.DialogFragments
{
    public class QIWIWalletBindingDialogFragment : BaseDialogFragment<QIWIWalletBindingViewModel>
    {
        public override void OnDestroy()
        {
            ViewModel.DialogClosedMessage();
            base.OnDestroy();
        }
    }
}
