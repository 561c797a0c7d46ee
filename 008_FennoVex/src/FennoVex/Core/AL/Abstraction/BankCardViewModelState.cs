/*
 * State for a bank card view model: the current Currency and an add-funds flag.
 */
using FennoVex.Core.BLL.Abstraction.Models;

namespace FennoVex.Core.AL.Abstraction
{
    public class BankCardViewModelState
    {
        public Currency CurrentCurrency { get; set; }

        public bool IsAddFunds { get; set; }
    }
}
