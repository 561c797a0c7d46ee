/*
 * Inflates the help reference layout with MvvmCross bindings to HelpReferenceViewModel and shows
 * it in the root view's content frame. After the controls are initialised, the layout's toolbar is
 * installed as the activity's action bar with the back arrow, and a non-empty Title replaces its
 * title.
 */
using Android.OS;
using Android.Runtime;
using Android.Support.V4.Content;
using Android.Support.V4.Widget;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Webkit;
using Android.Widget;
using FennoVex.Core.MvvmCore;
using FennoVex.Droid.Views;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Droid.Shared.Attributes;
using MvvmCross.Binding.Droid.BindingContext;
using Toolbar = Android.Support.V7.Widget.Toolbar;

namespace FennoVex.Droid.Fragments
{
	[MvxFragment(typeof(RootViewModel), Resource.Id.ContentPageFrame, true)]
	[Register("fennovex.droid.fragments.HelpReferenceFragment")]
	public class HelpReferenceFragment : BaseFragment<HelpReferenceViewModel>
	{
		public override string UniqueImmutableCacheTag
		{
			get { return "HelpReferenceFragment"; }
		}

		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			View view = base.OnCreateView(inflater, container, savedInstanceState);

			return this.BindingInflate(Resource.Layout.help_reference_fragment, null);
		}

		private void InitializeActionBar(BaseActivity<RootViewModel> parentActivity, Toolbar toolbar, Android.Graphics.Drawables.Drawable arrow)
		{
			// The toolbar must be installed first, because SupportActionBar is read on the next
			// line and the display options below apply to whichever action bar it returns.
			parentActivity.SetSupportActionBar(toolbar);
			Android.Support.V7.App.ActionBar actionBar = parentActivity.SupportActionBar;
			actionBar.SetDisplayShowHomeEnabled(true);
			actionBar.SetDisplayHomeAsUpEnabled(true);
			actionBar.SetHomeAsUpIndicator(arrow);
			if (!string.IsNullOrEmpty(Title))
			{
				actionBar.Title = Title;
			}
		}

		protected override void OnInitializeControls()
		{
			base.OnInitializeControls();

			Toolbar toolBar = View.FindViewById<Toolbar>(Resource.Id.toolbar);
			// The activity is cast to RootView and passed where a BaseActivity<RootViewModel> is
			// expected; it is also the context used to load the arrow drawable.
			var parentActivity = Activity as FennoVex.Droid.Views.RootView;
			Android.Graphics.Drawables.Drawable arrow = ContextCompat.GetDrawable(parentActivity, Resource.Drawable.header_back);
			InitializeActionBar(parentActivity, toolBar, arrow);
		}
	}
}
