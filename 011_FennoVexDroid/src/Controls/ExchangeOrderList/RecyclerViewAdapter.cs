using MvvmCross.Binding.Droid.BindingContext;
using MvvmCross.Droid.Support.V7.RecyclerView;

namespace FennoVex.Droid.Controls.ExchangeOrderList
{
    /// <summary>
    /// The exchange screen's order list; rows bind through the fragment's binding context.
    /// </summary>
    public class RecyclerViewAdapter : MvxRecyclerAdapter
    {
        public RecyclerViewAdapter(IMvxAndroidBindingContext bindingContext)
            : base(bindingContext)
        {
        }
    }
}
