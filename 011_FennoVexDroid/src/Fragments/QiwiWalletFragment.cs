/*
 * Wallet screen. It inflates a bound layout and renders the view model's FullDescription as HTML
 * with tappable links in a fixed color. It sets the toolbar as the action bar with a back arrow.
 * Whenever the token field gains focus, its text is cleared. The binding set is applied with no
 * Bind calls, so any bindings come from the layout.
 */
using FennoVex.Core.MvvmCore;
using FennoVex.Core.MvvmCore.ViewModels.QiwiWallet;
using FennoVex.Droid.Fragments.DialogFragments;
using MvvmCross.Droid.Shared.Attributes;
using Android.OS;
using Android.Support.V4.Content;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using FennoVex.Droid.Views;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Binding.Droid.BindingContext;
using MvvmCross.Core.ViewModels;
using Android.Text;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Text.Style;
using Android.Text.Method;
using Html = Android.Text.Html;
using Toolbar = Android.Support.V7.Widget.Toolbar;

namespace FennoVex.Droid.Fragments
{
	[MvxFragment(typeof(RootViewModel), Resource.Id.layout, true)]
	public class QiwiWalletFragment : BaseFragment<QiwiWalletViewModel>
	{
		private string _instructionString;

		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			base.OnCreateView(inflater, container, savedInstanceState);
			return this.BindingInflate(Resource.Layout.qiwi_wallet_screen, null);
		}

		protected override void OnInitializeControls()
		{
			base.OnInitializeControls();

			var toolbar = View.FindViewById<Toolbar>(Resource.Id.WarningToolbar);
			var parentActivity = Activity as RootView;
			Drawable arrow = ContextCompat.GetDrawable(parentActivity, Resource.Drawable.back);
			var qiwiTokenEditText = View.FindViewById<EditText>(Resource.Id.qiwiTokenEditText);
			TextView fullDescription = View.FindViewById<TextView>(Resource.Id.fullDescriptionTextView);
			// FullDescription is read once here, so later view model changes do not reach this
			// TextView.
			fullDescription.TextFormatted = Html.FromHtml(ViewModel.FullDescription, FromHtmlOptions.ModeLegacy);
			// LinkMovementMethod.Instance makes anchors in the HTML respond to taps.
			fullDescription.MovementMethod = LinkMovementMethod.Instance;
			fullDescription.SetLinkTextColor(Color.ParseColor("#B71C1C"));
			InitializeActionBar(parentActivity, toolbar, arrow);

			var bindingSet = this.CreateBindingSet<QiwiWalletFragment, QiwiWalletViewModel>();
			bindingSet.Apply();

			// Gaining focus clears the token field, so each edit starts from empty text; losing
			// focus changes nothing.
			qiwiTokenEditText.FocusChange += (sender, e) =>
			{
				if (e.HasFocus)
				{
					qiwiTokenEditText.Text = null;
				}
			};
		}

		private void InitializeActionBar(BaseActivity<RootViewModel> parentActivity, Toolbar toolbar, Drawable arrow)
		{
			// Makes the toolbar the support action bar; up navigation uses the given arrow.
			parentActivity.SetSupportActionBar(toolbar);
			var actionBar = parentActivity.SupportActionBar;
			actionBar.SetDisplayShowHomeEnabled(true);
			actionBar.SetDisplayHomeAsUpEnabled(true);
			actionBar.SetHomeAsUpIndicator(arrow);
			// Title is applied only when non-empty.
			if (!string.IsNullOrEmpty(Title))
			{
				actionBar.Title = Title;
			}
		}
	}
}
