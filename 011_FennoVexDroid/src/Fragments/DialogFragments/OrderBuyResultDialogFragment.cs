/*
 * Purchase result dialog; all behavior is inherited from BaseDialogFragment.
 */
using FennoVex.Core.MvvmCore.ViewModels.Exchange.Order;

namespace FennoVex.Droid.Fragments.DialogFragments
{
    public class OrderBuyResultDialogFragment : BaseDialogFragment<OrderBuyResultViewModel>
    {
    }
}
