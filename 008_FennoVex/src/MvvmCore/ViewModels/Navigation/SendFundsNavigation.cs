/*
 * Navigation payload giving the transfer type and whether navigation already happened.
 */
using FennoVex.ApiShared;

namespace MvvmCore.ViewModels.Navigation
{
    public class SendFundsNavigation
    {
        public TransferTypes TransferType { get; set; }
        public bool IsNavigated { get; set; } = false;
    }
}
