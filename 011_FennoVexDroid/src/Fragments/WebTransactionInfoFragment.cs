/*
 * A screen that shows a transaction page for WebTransactionInfoViewModel inside a WebView, in
 * RootViewModel's fragment_content. OnInitializeControls first sets the toolbar's up arrow and
 * title, then loads ViewModel.Url with JavaScript enabled.
 */
using Android.Graphics.Drawables;
using Android.OS;
using Android.Support.V7.App;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Webkit;

using FennoVex.Core.MvvmCore;
using MvvmCore.ViewModels;
using FennoVex.Droid.Views;

using MvvmCross.Droid.Shared.Attributes;
using MvvmCross.Binding.Droid.BindingContext;

namespace FennoVex.Droid.Fragments {
    [MvxFragment(typeof(RootViewModel), Resource.Id.fragment_content, true)]
    public class WebTransactionInfoFragment : BaseFragment<WebTransactionInfoViewModel> {
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState) {
            View view = base.OnCreateView(inflater, container, savedInstanceState);
            return this.BindingInflate(Resource.Layout.fragment_web_transaction_info, null);
        }

        /// <summary>
        /// The home/up button is always shown here. The toolbar's title is replaced only when Title
        /// is non-empty.
        /// </summary>
        private void InitializeActionBar(BaseActivity<Core.MvvmCore.RootViewModel> parentActivity, Toolbar toolbar, Drawable arrow) {
            parentActivity.SetSupportActionBar(toolbar);
            var supportActionBar = parentActivity.SupportActionBar;
            supportActionBar.SetDisplayShowHomeEnabled(true);
            supportActionBar.SetDisplayHomeAsUpEnabled(true);
            supportActionBar.SetHomeAsUpIndicator(arrow);
            if (!string.IsNullOrEmpty(Title)) {
                supportActionBar.Title = Title;
            }
        }

        private void InitializeWebView() {
            var webView = (WebView) View.FindViewById(Resource.Id.wvTransaction);

            webView.Settings.JavaScriptEnabled = true;
            // With a WebViewClient set, links the page opens load inside this WebView rather than
            // being handed to another app.
            webView.SetWebViewClient(new WebViewClient());
            webView.LoadUrl(ViewModel.Url);
        }

        protected override void OnInitializeControls() {
            base.OnInitializeControls();
            var toolbar = View.FindViewById<Toolbar>(Resource.Id.toolbar);
            // RootView is passed where BaseActivity<RootViewModel> is expected, so it must derive
            // from that type. With `as`, a different host gives null.
            var rootView = Activity as RootView;

            var arrow = Android.Support.V4.Content.ContextCompat.GetDrawable(rootView, Resource.Drawable.arrow_home);
            InitializeActionBar(rootView, toolbar, arrow);
            InitializeWebView();
        }
    }
}
