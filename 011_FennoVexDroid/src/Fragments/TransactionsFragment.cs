/*
 * Shows transaction history bound to TransactionsViewModel, with a row of currency buttons above
 * it. The view model's TransactionHistoryCryptoCurrency is bound to CurrentCurrency, whose setter
 * recolours the buttons and swaps their top icons to mark the selected currency. Only the BTC
 * button is clickable, and it goes through ChangeCurrencyCommand; the other three are disabled.
 * The view model's OnUpdateHistory event scrolls the list back to the top, and OnResume and
 * OnPause report foreground and background changes to the view model.
 */
using Android.OS;
using Android.Runtime;
using Android.Support.V4.Content;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using Android.Graphics;
using Android.Graphics.Drawables;
using FennoVex.Core.BLL.Abstraction.Models;
using FennoVex.Core.MvvmCore;
using FennoVex.Droid.Controls.TransactionList;
using FennoVex.Droid.Views;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Droid.Shared.Attributes;
using MvvmCross.Binding.Droid.BindingContext;
using Color = Android.Graphics.Color;
using Toolbar = Android.Support.V7.Widget.Toolbar;
using ListView = FennoVex.Droid.Controls.TransactionList.ListView;

namespace FennoVex.Droid.Fragments
{
	[MvxFragment(typeof(RootViewModel), Resource.Id.ContentPageFrame, true)]
	[Register("fennovex.droid.fragments.TransactionsFragment")]
	public class TransactionsFragment : BaseFragment<TransactionsViewModel>
	{
		private Button btcBtn;
		private Button ltcBtn;
		private Button fxRublesBtn;
		private Button usdtBtn;

		/// <summary>
		/// Active and inactive icon pairs, loaded during control setup and swapped in by the
		/// CurrentCurrency setter.
		/// </summary>
		private Drawable bitcoinActive;
		private Drawable bitcoinInactive;
		private Drawable litecoinActive;
		private Drawable litecoinInactive;
		private Drawable fxRublesInactive;
		private Drawable fxRublesActive;

		private Currency _currentCurrency;

		public override string UniqueImmutableCacheTag
		{
			get { return "TransactionsFragment"; }
		}

		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			View view = base.OnCreateView(inflater, container, savedInstanceState);

			return this.BindingInflate(Resource.Layout.transactions_layout, null);
		}

		private void InitializeActionBar(BaseActivity<RootViewModel> parentActivity, Toolbar toolbar, Drawable arrow)
		{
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
			var parentActivity = Activity as RootView;
			Drawable arrow = ContextCompat.GetDrawable(parentActivity, Resource.Drawable.header_back);
			InitializeActionBar(parentActivity, toolBar, arrow);

			// Unsubscribed first, so a recreated view does not add a second handler on the same
			// view model.
			ViewModel.OnUpdateHistory -= ScrollToTop;
			ViewModel.OnUpdateHistory += ScrollToTop;

			// The buttons and drawables are assigned before the binding set is applied, because
			// the CurrentCurrency setter dereferences them whenever the binding pushes a value.
			btcBtn = View.FindViewById<Button>(Resource.Id.btcBtn);
			ltcBtn = View.FindViewById<Button>(Resource.Id.ltcBtn);
			fxRublesBtn = View.FindViewById<Button>(Resource.Id.fxrBtn);
			usdtBtn = View.FindViewById<Button>(Resource.Id.usdtBtn);

			bitcoinActive = ContextCompat.GetDrawable(Activity, Resource.Drawable.bitcoin_btc_2);
			bitcoinInactive = ContextCompat.GetDrawable(Activity, Resource.Drawable.bitcoin_btc_1);
			litecoinActive = ContextCompat.GetDrawable(Activity, Resource.Drawable.litecoin_ltc_2);
			litecoinInactive = ContextCompat.GetDrawable(Activity, Resource.Drawable.litecoin_ltc_1);
			fxRublesInactive = ContextCompat.GetDrawable(Activity, Resource.Drawable.fx_btn_2);
			fxRublesActive = ContextCompat.GetDrawable(Activity, Resource.Drawable.fx_btn_4);

			var set = this.CreateBindingSet<TransactionsFragment, TransactionsViewModel>();
			// The binding targets this fragment itself, so each change of
			// TransactionHistoryCryptoCurrency runs the CurrentCurrency setter below.
			set.Bind(this).For(v => v.CurrentCurrency).To(vm => vm.TransactionHistoryCryptoCurrency);
			set.Apply();

			btcBtn.Click += (sender, e) =>
			{
				// A click only asks the view model to change currency. The buttons are restyled
				// later, when the bound currency comes back through CurrentCurrency.
				ViewModel.ChangeCurrencyCommand.Execute(Currency.BTC);
			};

			// These buttons are disabled and dimmed to dark gray, so they are shown but can't be
			// picked. The setter can still recolour ltcBtn and fxRublesBtn afterwards.
			ltcBtn.Enabled = false;
			ltcBtn.SetTextColor(Color.DarkGray);
			
			fxRublesBtn.Enabled = false;
			fxRublesBtn.SetTextColor(Color.DarkGray);

			usdtBtn.Enabled = false;
			usdtBtn.SetTextColor(Color.DarkGray);
		}

		public Currency CurrentCurrency
		{
			get { return _currentCurrency; }
			set
			{
				_currentCurrency = value;

				// Each case sets the text colour and top icon for the buttons it handles. For
				// example, FennoVex dims btcBtn and ltcBtn to gray with inactive icons and lights
				// fxRublesBtn with #E0E0E0 and fxRublesActive. A value with no case leaves the
				// buttons as they were.
				switch (_currentCurrency)
				{
					// Only btcBtn is touched here; ltcBtn and fxRublesBtn keep whatever styling
					// they had before.
					case Currency.BTC:
						btcBtn.SetTextColor(Color.ParseColor("#E0E0E0"));
						btcBtn.SetCompoundDrawablesWithIntrinsicBounds(null, bitcoinActive, null, null);
						break;
					case Currency.Ethereum:
						btcBtn.SetTextColor(Color.Gray);
						btcBtn.SetCompoundDrawablesWithIntrinsicBounds(null, bitcoinInactive, null, null);
						ltcBtn.SetTextColor(Color.ParseColor("#E0E0E0"));
						ltcBtn.SetCompoundDrawablesWithIntrinsicBounds(null, litecoinActive, null, null);
						fxRublesBtn.SetTextColor(Color.Gray);
						fxRublesBtn.SetCompoundDrawablesWithIntrinsicBounds(null, fxRublesInactive, null, null);
						break;
					case Currency.FennoVex:
						btcBtn.SetTextColor(Color.Gray);
						btcBtn.SetCompoundDrawablesWithIntrinsicBounds(null, bitcoinInactive, null, null);
						ltcBtn.SetTextColor(Color.Gray);
						ltcBtn.SetCompoundDrawablesWithIntrinsicBounds(null, litecoinInactive, null, null);
						fxRublesBtn.SetTextColor(Color.ParseColor("#E0E0E0"));
						fxRublesBtn.SetCompoundDrawablesWithIntrinsicBounds(null, fxRublesActive, null, null);
						break;
				}
			}
		}

		private void ScrollToTop()
		{
			// The event can arrive while the fragment has no view, so both the view and the list
			// lookup are checked before scrolling. The list is found again on each call instead of
			// being held in a field.
			if (View != null)
			{
				var historyList = View.FindViewById<ListView>(Resource.Id.LVtransactionList);
				if (historyList != null)
				{
					// Selects the first row below any header view, which brings the list back to
					// its top.
					historyList.SetSelectionAfterHeaderView();
				}
			}
		}
		public override void OnResume()
		{
			base.OnResume();
			ViewModel.OnReturnedFromBackground();
		}

		public override void OnPause()
		{
			base.OnPause();
			ViewModel.OnMovedToBackground();
		}
	}
}
