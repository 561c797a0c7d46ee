/*
 * Shows a bound layout whose web view loads the view model's URL with an Authorization header and
 * an Accept-Language header, and lets the page pick images from the device. OnInitializeControls
 * sets up the toolbar first and then the web view. When the page asks for a file,
 * CustomWebChromeClient passes an image-picker intent to a fragment callback. That callback stores
 * the page's value callback in mUploadMessage and starts a chooser with request code 1.
 * OnActivityResult later hands the picked result to the stored callback and clears it, so each
 * pick answers one request.
 */
using Android.App;
using Android.OS;
using Android.Runtime;
using Android.Webkit;
using Android.Views;
using System;
using MvvmCross.Binding.BindingContext;
using MvvmCore.ViewModels;
using MvvmCross.Platform;
using FennoVex.Core.AL.Abstraction;
using Android.Support.V4.Content;
using Android.Support.V7.Widget;
using System.Collections.Generic;
using FennoVex.Droid.Views;
using FennoVex.Core;
using System.IO;
using Android.Content;
using Android.Net;
using MvvmCross.Droid.Shared.Attributes;
using MvvmCross.Binding.Droid.BindingContext;
using FennoVex.Core.MvvmCore;

namespace FennoVex.Droid.Fragments
{
    [MvxFragment(typeof(RootViewModel), Resource.Id.content_frame, true)]
    [Register("fennovex.droid.fragments.KYCFragment")]
    public class KYCFragment : BaseFragment<KYCViewModel>
    {
        /// <summary>
        /// Holds the page's pending file callback from the chooser launch until OnActivityResult;
        /// null while no pick is waiting.
        /// </summary>
        IValueCallback mUploadMessage;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // The base view is discarded; the layout returned is inflated through MvvmCross so its
            // views bind to the KYCViewModel.
            var ignored = base.OnCreateView(inflater, container, savedInstanceState);

            return this.BindingInflate(Resource.Layout.fragment_kyc, null);
        }

        void InitializeActionBar(BaseActivity<RootViewModel> parentActivity, Android.Support.V7.Widget.Toolbar toolbar, Android.Graphics.Drawables.Drawable arrow)
        {
            parentActivity.SetSupportActionBar(toolbar);
            var actionbar = parentActivity.SupportActionBar;
            actionbar.SetDisplayShowHomeEnabled(true);
            actionbar.SetDisplayHomeAsUpEnabled(true);
            actionbar.SetHomeAsUpIndicator(arrow);
            // The title is applied only when one is set; otherwise the toolbar keeps the title it
            // already shows.
            if (!String.IsNullOrEmpty(Title))
                actionbar.Title = Title;
        }

        public class CustomWebChromeClient : WebChromeClient
        {
            /// <summary>
            /// Assigned in InitializeWebView and invoked without a null check, so it must be set
            /// before the page opens a chooser.
            /// </summary>
            public Action<Intent, IValueCallback> OpenChooser;

            public override bool OnShowFileChooser(WebView webView, IValueCallback filePathCallback, FileChooserParams fileChooserParams)
            {
                // The intent asks for openable image content only; the accept types in
                // fileChooserParams are not consulted.
                Intent i = new Intent(Intent.ActionGetContent);
                i.AddCategory(Intent.CategoryOpenable);
                i.SetType("image/*");

                OpenChooser(i, filePathCallback);

                // Returning true tells the WebView that filePathCallback will be answered later,
                // from OnActivityResult.
                return true;
            }
        }

        private void InitializeWebView()
        {
            var buildConfiguration = Mvx.Resolve<IBuildConfiguration>();
            // The flag comes from the build configuration and applies to every web view in the
            // process, not just this one.
            WebView.SetWebContentsDebuggingEnabled(buildConfiguration.WebContentDebuggingIsEnabled);

            WebView photoVideoWebView = View.FindViewById<WebView>(Resource.Id.photo_video_web_view);
            photoVideoWebView.Settings.JavaScriptEnabled = true;
            photoVideoWebView.Settings.AllowFileAccess = true;
            photoVideoWebView.Settings.DomStorageEnabled = true;
            photoVideoWebView.Settings.SaveFormData = false;
            photoVideoWebView.Settings.SavePassword = false;
            // The third-party cookie setting is made only on API 21 or newer.
            if ((int)Build.VERSION.SdkInt >= 21)
            {
                CookieManager.Instance.SetAcceptThirdPartyCookies(photoVideoWebView, true);
            }
            var customWebChromeClient = new CustomWebChromeClient();
            customWebChromeClient.OpenChooser = (i, filePathCallback) =>
            {
                mUploadMessage = filePathCallback;
                // Request code 1 must match the check in OnActivityResult, or the page's callback
                // is never answered.
                StartActivityForResult(Intent.CreateChooser(i, "File Chooser"), 1);
            };

            var additionalHttpHeaders = new Dictionary<string, string>();
            additionalHttpHeaders.Add("Authorization", ViewModel.AuthToken);
            additionalHttpHeaders.Add("Accept-Language", ViewModel.TwoLetterLocale);

            photoVideoWebView.SetWebChromeClient(customWebChromeClient);
            // The extra headers are sent with this initial load.
            photoVideoWebView.LoadUrl(ViewModel.Url, additionalHttpHeaders);
        }

        public override void OnActivityResult(int requestCode, int resultCode, Intent intent)
        {
            if (requestCode == 1)
            {
                // With no pending callback this returns early, which also skips
                // base.OnActivityResult for request code 1.
                if (mUploadMessage == null)
                    return;
                Android.Net.Uri result = null;
                if (intent != null)
                    result = intent.Data;

                // ParseResult turns the result code and returned intent into the value the page's
                // callback takes. Clearing the field afterwards lets the next chooser request
                // start fresh.
                mUploadMessage.OnReceiveValue(WebChromeClient.FileChooserParams.ParseResult(resultCode, intent));
                mUploadMessage = null;
            }

            base.OnActivityResult(requestCode, resultCode, intent);
        }

        protected override void OnInitializeControls()
        {
            base.OnInitializeControls();

            var toolbar = View.FindViewById<Android.Support.V7.Widget.Toolbar>(Resource.Id.toolbar);
            // The cast assumes the host activity is a RootView; that activity is the context used
            // to load the arrow drawable.
            var parentActivity = (Activity as RootView);
            var arrow = ContextCompat.GetDrawable(parentActivity, Resource.Drawable.arrow);
            InitializeActionBar(parentActivity, toolbar, arrow);

            // The web view is set up after the toolbar, once View exists to find it in.
            InitializeWebView();
        }
    }
}
