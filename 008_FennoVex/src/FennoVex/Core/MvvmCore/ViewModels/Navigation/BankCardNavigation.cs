/*
 * Holds navigation parameters passed to a view model: an add-funds flag, a current currency and an
 * initialized flag.
 */
using FennoVex.Core.BLL.Abstraction.Models;

namespace FennoVex.Core.MvvmCore.ViewModels.Navigation
{
    public class BankCardNavigation
    {
        public bool IsAddFunds { get; set; }
        public Currency CurrentCurrency { get; set; }
        public bool IsInitializated { get; set; }
    }
}
