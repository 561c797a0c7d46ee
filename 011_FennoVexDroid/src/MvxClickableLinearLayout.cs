/*
 * Linear layout bound by MvvmCross whose adapter reports item clicks back to it, and which
 * forwards each clicked item's DataContext to a bindable ItemClick command.
 */
using System.Windows.Input;
using Android.Content;
using Android.Util;
using MvvmCross.Binding.Droid.Views;
using MvvmCross.Platform.Core;

namespace FennoVex.Droid
{
	public class MvxClickableLinearLayout : MvxLinearLayout
	{
		/// <summary>
		/// The XML-inflation constructor creates the clickable adapter itself, so item clicks work
		/// without any extra setup.
		/// </summary>
		public MvxClickableLinearLayout(Context context, IAttributeSet attrs) : this(context, attrs, new MvxClickableLinearLayoutAdapter(context))
		{
		}

		public MvxClickableLinearLayout(Context context, IAttributeSet attrs, MvxClickableLinearLayoutAdapter adapter) : base(context, attrs, adapter)
		{
			// The click delegate is wired only when the base layout's Adapter is the clickable
			// type; with any other adapter, ItemClick never fires.
			var clickableItemsControlAdapter = Adapter as MvxClickableLinearLayoutAdapter;

			if (clickableItemsControlAdapter != null)
			{
				clickableItemsControlAdapter.OnItemClick = OnItemClick;
			}
		}

		public ICommand ItemClick { get; set; }

		// this should be called from the adapter when its OnClick listener is invoked
		public void OnItemClick(object item)
		{
			// Execute runs only when a command is bound and CanExecute accepts the item.
			if (ItemClick != null && ItemClick.CanExecute(item))
			{
				ItemClick.Execute(item);
			}
		}
	}
}
