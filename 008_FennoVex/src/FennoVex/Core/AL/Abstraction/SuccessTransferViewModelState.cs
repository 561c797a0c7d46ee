/*
 * State for a successful-transfer view model: the amount and currency name as display strings.
 */
namespace FennoVex.Core.AL.Abstraction
{
    public class SuccessTransferViewModelState
    {
        public string Amount { get; set; }
        public string CurrencyName { get; set; }
    }
}
