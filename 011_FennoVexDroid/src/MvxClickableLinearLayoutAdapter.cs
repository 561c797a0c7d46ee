/*
 * List adapter that registers itself as the click listener on every item view it produces and
 * passes the clicked view's DataContext to the OnItemClick delegate, which
 * MvxClickableLinearLayout sets.
 */
using static FennoVex.Droid.MvxClickableLinearLayoutAdapter;
using Android.Content;
using Android.Views;
using MvvmCross.Platform.Core;
using MvvmCross.Binding.Droid.Views;

namespace FennoVex.Droid
{
	public class MvxClickableLinearLayoutAdapter : MvxAdapterWithChangedEvent, View.IOnClickListener
	{
		/// <summary>
		/// Public delegate field that the owning layout assigns in its constructor; while it is
		/// null, clicks are ignored.
		/// </summary>
		public ItemClickDelegate OnItemClick;

		public MvxClickableLinearLayoutAdapter(Context context) : base(context)
		{
		}

		public void OnClick(View view)
		{
			// Only views that implement IMvxDataConsumer can report an item; clicks on other views
			// do nothing.
			var consumer = view as IMvxDataConsumer;

			if (consumer != null && OnItemClick != null)
				OnItemClick(consumer.DataContext);
		}

		protected override View GetView(int position, View convertView, ViewGroup parent, int templateId)
		{
			View view = base.GetView(position, convertView, parent, templateId);
			// The listener is set on every view, new or recycled, so each view handed out routes
			// clicks back to OnClick.
			view.SetOnClickListener(this);
			return view;
		}

		public delegate void ItemClickDelegate(object item);
	}
}
