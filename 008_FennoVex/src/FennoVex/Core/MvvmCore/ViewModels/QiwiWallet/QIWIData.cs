/*
 * Holds a wallet's public address and token; QiwiWalletViewModel.WalletInfo copies both into its
 * editable fields.
 */
namespace FennoVex.Core.MvvmCore.ViewModels.QiwiWallet
{
    public class QIWIData
    {
        public string PublicAddress { get; set; }
        public string Token { get; set; }
    }
}
