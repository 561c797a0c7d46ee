/*
 * Exchange screen. It lists orders in an MvxRecyclerView whose adapter shares this fragment's
 * binding context. View model events scroll the list to the top or refresh it fully. These
 * subscriptions live from OnInitializeControls to OnDestroyView. The dialog-opening actions and
 * the background/foreground calls are paired in OnStart and OnStop. Each dialog handler resolves
 * ConstructorParameters from the Mvx container, builds the dialog's view model from the navigation
 * argument, and assigns it before Show.
 */
using Android.Graphics.Drawables;
using Android.OS;
using Android.Support.V4.Content;
using Android.Support.V7.App;
using Android.Support.V7.Widget;
using Android.Views;
using FennoVex.Core.MvvmCore;
using FennoVex.Core.MvvmCore.ViewModels.Exchange;
using FennoVex.Core.MvvmCore.ViewModels.Exchange.Order;
using FennoVex.Core.MvvmCore.ViewModels.Navigation;
using FennoVex.Core.MvvmCore.ViewModels.QiwiWallet;
using FennoVex.Droid.Controls.ExchangeOrderList;
using FennoVex.Droid.Fragments.DialogFragments;
using FennoVex.Droid.Views;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Binding.Droid.BindingContext;
using MvvmCross.Droid.Shared.Attributes;
using MvvmCross.Droid.Support.V7.RecyclerView;
using MvvmCross.Platform;

namespace FennoVex.Droid.Fragments
{
	[MvxFragment(typeof(RootViewModel), Resource.Id.layout, true)]
	public class ExchangeFragment : BaseFragment<ExchangeViewModel>
	{
		private MvxRecyclerView _rvOrders;
		private RecyclerViewAdapter _adapter;

		/// <summary>
		/// A fixed string, so every instance reports the same tag.
		/// </summary>
		public override string UniqueImmutableCacheTag
		{
			get { return "ExchangeFragment"; }
		}

		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			View view = base.OnCreateView(inflater, container, savedInstanceState);
			// The bound exchange_screen layout replaces the view produced by the base call.
			return this.BindingInflate(Resource.Layout.exchange_screen, null);
		}

		protected override void OnInitializeControls()
		{
			base.OnInitializeControls();

			var toolbar = View.FindViewById<Toolbar>(Resource.Id.WarningToolbar);
			var parentActivity = Activity as RootView;
			Drawable arrow = ContextCompat.GetDrawable(parentActivity, Resource.Drawable.back);
			InitializeActionBar(parentActivity, toolbar, arrow);

			MvxRecyclerView rvOrders = View.FindViewById<MvxRecyclerView>(Resource.Id.rvOrders);
			// The adapter takes this fragment's binding context, so item bindings resolve against
			// the same context.
			RecyclerViewAdapter adapter = new RecyclerViewAdapter((IMvxAndroidBindingContext)BindingContext);
			rvOrders.Adapter = adapter;

			_rvOrders = rvOrders;
			_adapter = adapter;
			// The fields are set before subscribing because both handlers dereference them.
			ViewModel.ScrollListToTop += ScrollListToTopHandler;
			ViewModel.ListUdpated += ListUpdatedHandler;
		}

		private void ScrollListToTopHandler()
		{
			_rvOrders.ScrollToPosition(0);
		}

		private void ListUpdatedHandler()
		{
			// Rebinds every item instead of applying item-level changes.
			_adapter.NotifyDataSetChanged();
		}

		public override void OnDestroyView()
		{
			// Unsubscribing before nulling the fields stops a late event from reaching a null list
			// or adapter.
			ViewModel.ScrollListToTop -= ScrollListToTopHandler;
			ViewModel.ListUdpated -= ListUpdatedHandler;
			_rvOrders = null;
			_adapter = null;
			base.OnDestroyView();
		}

		public override void OnStart()
		{
			base.OnStart();

			// Each += here has a matching -= in OnStop, so repeated start/stop cycles never
			// register a handler twice.
			ViewModel.OnReturnedFromBackground();
			ViewModel.OpenCreateOrderDialogAction += OpenCreateOrderDialogActionHandler;
			ViewModel.OpenPurchaseOrderDialogAction += OpenOrderBuyingDialogActionHandler;
			ViewModel.OrderBuyResultAction += OpenOrderBuyResultActionHandler;
			ViewModel.OpenQIWIWalletBindingDialogAction += OpenQIWIWalletBindingActionHandler;
		}

		public override void OnStop()
		{
			base.OnStop();

			ViewModel.OnMovedToBackground();
			ViewModel.OpenCreateOrderDialogAction -= OpenCreateOrderDialogActionHandler;
			ViewModel.OpenPurchaseOrderDialogAction -= OpenOrderBuyingDialogActionHandler;
			ViewModel.OrderBuyResultAction -= OpenOrderBuyResultActionHandler;
			ViewModel.OpenQIWIWalletBindingDialogAction -= OpenQIWIWalletBindingActionHandler;
		}

		private async void OpenCreateOrderDialogActionHandler(OrderNavigation nav)
		{
			// A new view model is built per dialog and set on the fragment before Show, because
			// BaseDialogFragment.Show reports failures through ViewModel.
			var constructorParameters = Mvx.Resolve<Core.MvvmCore.BaseViewModel.ConstructorParameters>();
			var dialogFragment = new CreateEditExchangeOrderFragment();
			dialogFragment.ViewModel = new CreateEditExchangeOrderViewModel(constructorParameters, nav);
			dialogFragment.Show(Activity.SupportFragmentManager, "");
		}

		private async void OpenOrderBuyResultActionHandler(ResultPurchaseOrderNavigation nav)
		{
			var constructorParameters = Mvx.Resolve<Core.MvvmCore.BaseViewModel.ConstructorParameters>();
			var dialogFragment = new OrderBuyResultDialogFragment();
			dialogFragment.ViewModel = new OrderBuyResultViewModel(constructorParameters, nav);
			dialogFragment.Show(Activity.SupportFragmentManager, "");
		}

		private async void OpenOrderBuyingDialogActionHandler(OrderNavigation nav)
		{
			var constructorParameters = Mvx.Resolve<Core.MvvmCore.BaseViewModel.ConstructorParameters>();

			// When the fragment has no activity, this handler shows no dialog.
			if (base.Activity != null)
			{
				var dialogFragment = new OrderBuyingDialogFragment();
				dialogFragment.ViewModel = new OrderBuyingViewModel(constructorParameters, nav);
				dialogFragment.Show(Activity.SupportFragmentManager, "");
			}
		}

		private async void OpenQIWIWalletBindingActionHandler()
		{
			var constructorParameters = Mvx.Resolve<Core.MvvmCore.BaseViewModel.ConstructorParameters>();
			var dialogFragment = new QIWIWalletBindingDialogFragment();
			dialogFragment.ViewModel = new QIWIWalletBindingViewModel(constructorParameters);
			dialogFragment.Show(Activity.SupportFragmentManager, "");
		}
	}
}
