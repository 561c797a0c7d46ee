/*
 * Shows a help page: it sets up the toolbar with a back arrow and loads the view model's Url into
 * a WebView with JavaScript enabled. The WebView is stored in a field so that the lifecycle
 * methods can reach it. Pausing stops any load in progress, and each resume loads the Url again
 * from the start.
 */
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.Content;
using Android.Views;
using Android.Widget;
using FennoVex.Droid.Views;
using MvvmCore.ViewModels;
using MvvmCross.Binding.Droid.BindingContext;
using MvvmCross.Droid.Shared.Attributes;
using MvvmCross.Droid.Support.V7.AppCompat;
using Android.Webkit;
using FennoVex.Core.MvvmCore;

namespace FennoVex.Droid.Fragments
{
    [MvxFragment(typeof(RootViewModel), Resource.Id.RootNavigation, true)]
    [Register("fennovex.droid.fragments.WebHelpFragment")]
    public class WebHelpFragment : BaseFragment<WebHelpViewModel>
    {
        /// <summary>
        /// Assigned only in InitializeWebView, so OnPause and OnResume rely on OnInitializeControls
        /// having run first.
        /// </summary>
        private WebView _webView;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = base.OnCreateView(inflater, container, savedInstanceState);

            return this.BindingInflate(Resource.Layout.fragment_web_help, null);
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

        private void InitializeWebView()
        {
            _webView = (WebView)View.FindViewById(Resource.Id.webView);

            _webView.Settings.JavaScriptEnabled = true;
            // Setting a plain WebViewClient keeps links that are tapped inside this WebView
            // instead of handing them to an external browser.
            _webView.SetWebViewClient(new WebViewClient());

            _webView.LoadUrl(ViewModel.Url);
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

        public override void OnPause()
        {
            base.OnPause();
            // Stops network work for the page while the fragment is not in the foreground.
            _webView.StopLoading();
        }

        public override void OnResume()
        {
            base.OnResume();
            // Loads ViewModel.Url again on every resume, so the user returns to the start page
            // rather than to any page they navigated to.
            _webView.LoadUrl(ViewModel.Url);
        }
    }
}
