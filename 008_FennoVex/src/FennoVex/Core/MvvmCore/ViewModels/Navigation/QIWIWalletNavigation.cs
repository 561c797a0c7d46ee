/*
 * Navigation parameter read by QiwiWalletViewModel.Init, which copies ReturnToPrev into its own
 * property.
 */
namespace FennoVex.Core.MvvmCore.ViewModels.Navigation
{
    public class QIWIWalletNavigation
    {
        public bool ReturnToPrev { get; set; }
    }
}
