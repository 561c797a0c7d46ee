/*
 * Loads more list data once the user stops scrolling at the end of the list. The ListView
 * registers itself as its own scroll listener. When scrolling goes idle with the last row visible,
 * it checks whether ItemsSource implements IItemsLoader and, if so, awaits LoadMoreItemsAsync on
 * it. Subclasses supply their own adapter through the three-argument constructor.
 */
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using FennoVex.Droid.Controls.TransactionList;
using MvvmCross.Binding.Droid.Views;
using System;
using FennoVex.Core.MvvmCore.Helpers.InfiniteScrolling;

namespace FennoVex.Droid.Controls.InfiniteScroll
{
    public class Adapter : MvxAdapter
    {
        public Adapter(Context context) : base(context)
        {

        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            var item = base.GetView(position, convertView, parent);

            
            
            return base.GetView(position, convertView, parent);
        }
    }
    
    public class ListView : BaseListView, AbsListView.IOnScrollListener
    {
        /// <summary>
        /// The two-argument constructor, used when inflating from layout XML, falls back to the
        /// plain Adapter above.
        /// </summary>
        public ListView(Context context, IAttributeSet attrs) :
            this(context, attrs, new Adapter(context))
        {
        }

        public ListView(Context context, IAttributeSet attrs, IMvxAdapter adapter) :
            base(context, attrs, adapter)
        {
            // Without this registration OnScrollStateChanged is never called, so no further items
            // load.
            this.SetOnScrollListener(this);
        }


        /// <summary>
        /// As async void, the scroll callback that starts it returns at once while loading
        /// continues.
        /// </summary>
        private async void LoadMoreItems()
        {
            if (this.ItemsSource is IItemsLoader collection)
                await collection.LoadMoreItemsAsync();
        }

        public void OnScroll(AbsListView view, int firstVisibleItem, int visibleItemCount, int totalItemCount)
        {
            
        }

        public void OnScrollStateChanged(AbsListView view, [GeneratedEnum] ScrollState scrollState)
        {
            // Example: with Count 20, loading starts when LastVisiblePosition is 19 and the state
            // is Idle; stopping with row 18 last loads nothing.
            if (view.LastVisiblePosition == view.Count - 1 && 
                scrollState == ScrollState.Idle)
            {
                LoadMoreItems();
            }
        }
    }
}
