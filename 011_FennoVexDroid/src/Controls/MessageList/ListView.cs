/*
 * Connects the message list to the infinite-scroll list. The view passes its own adapter to the
 * base constructor, and that adapter builds each row with the inflater from the binding context.
 */
using Android.Content;
using Android.Util;
using MvvmCross.Binding.Droid.Views;

namespace FennoVex.Droid.Controls.MessageList
{
    /// <summary>
    /// Creates a MessageItemView for each message row.
    /// </summary>
    public class Adapter : InfiniteScroll.Adapter
    {
        public Adapter(Context context)
            : base(context)
        {
        }

        protected override IMvxListItemView CreateBindableView(object dataContext, int templateId)
        {
            return new MessageItemView(this.Context, this.BindingContext.LayoutInflaterHolder, dataContext, templateId);
        }
    }

    public class ListView : InfiniteScroll.ListView
    {
        /// <summary>
        /// The adapter is created in the constructor, so a list inflated from layout XML needs no
        /// adapter set in code.
        /// </summary>
        public ListView(Context context, IAttributeSet attrs) :
            base(context, attrs, new Adapter(context))
        {
        }
    }
}
