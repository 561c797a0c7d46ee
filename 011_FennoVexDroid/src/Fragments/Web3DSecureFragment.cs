/*
 * Shows a 3-D Secure web page inside the root activity. It sets up the toolbar with a back arrow
 * and then loads the view model's Url into a WebView with JavaScript enabled. The WebView's client
 * comes from an IWeb3DsViewClientCreator resolved from the MvvmCross container and is built with
 * this fragment's view model. While the fragment is started, the activity's drawer is locked
 * closed; it is unlocked on stop, and the view model is notified on destroy.
 */
using FennoVex.Core.MvvmCore;
using FennoVex.Droid.Views;
using MvvmCross.Binding.Droid.BindingContext;
using MvvmCross.Droid.Shared.Attributes;
using MvvmCross.Droid.Support.V7.AppCompat;
using MvvmCross.Platform;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.Content;
using Android.Views;
using Android.Webkit;
using Android.Widget;
using Button = Android.Widget.Button;

namespace FennoVex.Droid.Fragments
{
    [MvxFragment(typeof(RootViewModel), Resource.Id.RootNavigation, true)]
    [Register("fennovex.droid.fragments.Web3DSecureFragment")]
    public class Web3DSecureFragment : BaseFragment<Web3DSecureViewModel>
    {
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = base.OnCreateView(inflater, container, savedInstanceState);

            // The layout is inflated from a numeric resource id through the binding inflater.
            return this.BindingInflate(2131361868, null);
        }

        private void InitializeActionBar(BaseActivity<RootViewModel> parentActivity, Android.Support.V7.Widget.Toolbar toolbar, Drawable arrow)
        {
            parentActivity.SetSupportActionBar(toolbar);
            var actionBar = parentActivity.SupportActionBar;
            actionBar.SetDisplayShowHomeEnabled(true);
            actionBar.SetDisplayHomeAsUpEnabled(true);
            actionBar.SetHomeAsUpIndicator(arrow);
            if (!string.IsNullOrEmpty(this.Title))
            {
                actionBar.Title = this.Title;
            }
        }

        /// <summary>
        /// Needs both the inflated View and the ViewModel; the client is set before LoadUrl so that
        /// it sees the first page load.
        /// </summary>
        private void InitializeWebView()
        {
            var webView = (WebView)View.FindViewById(Resource.Id.webView);

            webView.Settings.JavaScriptEnabled = true;
            IWeb3DsViewClientCreator web3DsViewClientCreator = Mvx.Resolve<IWeb3DsViewClientCreator>();
            var client = web3DsViewClientCreator.Create(ViewModel);

            webView.SetWebViewClient(client);
            webView.LoadUrl(ViewModel.Url);
        }

        protected override void OnInitializeControls()
        {
            base.OnInitializeControls();

            var toolbar = this.View.FindViewById<Android.Support.V7.Widget.Toolbar>(Resource.Id.toolbar);
            var rootActivity = this.Activity as RootView;

            Drawable upArrow = Android.Support.V4.Content.ContextCompat.GetDrawable(rootActivity, Resource.Drawable.left_arrow);

            InitializeActionBar(rootActivity, toolbar, upArrow);

            InitializeWebView();
        }

        /// <summary>
        /// Locking the drawer keeps the side menu from being opened over the page; OnStop is the
        /// matching unlock.
        /// </summary>
        public override void OnStart()
        {   
            var view = (RootView)Activity;
            view.LockTheDrawerClosed();
            base.OnStart();
        }

        public override void OnStop()
        {   
            var view = (RootView)Activity;
            view.UnlockTheDrawer();
            base.OnStop();
        }

        public override void OnDestroy()
        {
            // The view model is notified before base teardown runs.
            ViewModel.OnMoveFromThisViewModel();
            base.OnDestroy();
        }
    }
}
