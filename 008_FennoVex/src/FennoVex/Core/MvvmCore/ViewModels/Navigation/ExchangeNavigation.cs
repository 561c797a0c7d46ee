/*
 * Navigation parameter object carrying one flag, ReturnToRoot, for the view model it opens.
 */
namespace FennoVex.Core.MvvmCore.ViewModels.Navigation
{
    public class ExchangeNavigation
    {
        public bool ReturnToRoot { get; set; }
    }
}
