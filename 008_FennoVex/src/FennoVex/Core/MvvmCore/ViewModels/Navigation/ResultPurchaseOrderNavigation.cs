/*
 * Navigation parameter describing a purchase result: a success flag, an owner flag and the
 * purchased amount.
 */
namespace FennoVex.Core.MvvmCore.ViewModels.Navigation
{
    public class ResultPurchaseOrderNavigation
    {
        public bool IsSuccessfulPurchase { get; set; }
        public bool IsOwner { get; set; }
        public decimal PurchaseAmount { get; set; }
    }
}
