/*
 * Payload for SuccessTransferViewModel. An empty Amount makes that screen restore its saved state.
 */
namespace MvvmCore.ViewModels.Navigation
{
    public class SuccessTransferNavigation
    {
        public string Amount { get; set; }
        public string CurrencyName { get; set; }
    }
}
