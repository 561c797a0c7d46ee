/*
 * Shows a chat page in a WebView that loads the view model's Url and sends its AuthToken as an
 * Authorization header, under a toolbar with an up arrow. OnInitializeControls sets up the action
 * bar first, then the WebView. When the page asks for a file, the nested chrome client builds an
 * image picker intent and hands it, with the page's callback, to a delegate. That delegate stores
 * the callback in mUploadMessage and starts a chooser under request code 1. OnActivityResult later
 * passes the parsed result to that callback and clears it.
 */
using System;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Webkit;
using FennoVex.Core.AL.Abstraction;
using FennoVex.Core.MvvmCore;
using FennoVex.Droid;
using FennoVex.Droid.Views;
using MvvmCore.ViewModels;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Binding.Droid.BindingContext;
using MvvmCross.Droid.Shared.Attributes;
using MvvmCross.Platform;

namespace FennoVex.Droid.Fragments {
    [MvxFragmentAttribute (typeof (RootViewModel), Resource.Id.contentFrame, true)]
    [Android.Runtime.Register ("fennovex.droid.fragments.LivechatFragment")]
    public class LivechatFragment : BaseFragment<LivechatViewModel> {
        /// <summary>
        /// Holds the page's pending file callback from the moment the chooser opens until
        /// OnActivityResult answers it, and is null when no pick is pending.
        /// </summary>
        private IValueCallback mUploadMessage;

        public class CustomWebChromeClient : WebChromeClient {
            /// <summary>
            /// InitializeWebView assigns this before the client is attached, and it must be set
            /// because OnShowFileChooser invokes it directly.
            /// </summary>
            public Action<Intent, IValueCallback> OpenChooser;

            public override bool OnShowFileChooser (global::Android.Webkit.WebView webView, IValueCallback filePathCallback, FileChooserParams fileChooserParams) {
                Intent intent = new Intent (Intent.ActionGetContent);
                intent.AddCategory (Intent.CategoryOpenable);
                // Only image MIME types are offered, and fileChooserParams is not consulted.
                intent.SetType ("image/*");

                OpenChooser (intent, filePathCallback);

                // Returning true tells the WebView that the callback will be answered later,
                // through OnActivityResult.
                return true;
            }
        }

        public override View OnCreateView (LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState) {
            View view = base.OnCreateView (inflater, container, savedInstanceState);

            return this.BindingInflate (Resource.Layout.LivechatLayout, null);
        }

        void InitializeActionBar (BaseActivity<RootViewModel> parentActivity, Android.Support.V7.Widget.Toolbar toolbar, Android.Graphics.Drawables.Drawable arrow) {
            parentActivity.SetSupportActionBar (toolbar);
            var actionBar = parentActivity.SupportActionBar;
            actionBar.SetDisplayShowHomeEnabled (true);
            actionBar.SetDisplayHomeAsUpEnabled (true);
            actionBar.SetHomeAsUpIndicator (arrow);

            // A null or empty Title leaves the action bar's existing title in place.
            if (!string.IsNullOrEmpty (Title)) {
                actionBar.Title = Title;
            }
        }

        void InitializeWebView () {
            var buildConfiguration = Mvx.Resolve<IBuildConfiguration> ();
            // Whether WebView contents can be debugged remotely follows the build configuration,
            // and this static call affects every WebView in the process.
            Android.Webkit.WebView.SetWebContentsDebuggingEnabled (buildConfiguration.WebContentDebuggingIsEnabled);
            var webView = (Android.Webkit.WebView) View.FindViewById (Resource.Id.webView);
            webView.Settings.JavaScriptEnabled = true;
            webView.Settings.AllowFileAccess = true;
            webView.Settings.DomStorageEnabled = true;

            var chromeClient = new CustomWebChromeClient ();
            // Keeps the callback and opens a system chooser, and request code 1 must match the
            // check in OnActivityResult.
            chromeClient.OpenChooser = new Action<Intent, IValueCallback> ((Intent i, IValueCallback filePathCallback) => {
                mUploadMessage = filePathCallback;
                StartActivityForResult(Intent.CreateChooser(i, "File Chooser"), 1);
            });

            var headers = new System.Collections.Generic.Dictionary<string, string> ();
            headers.Add ("Authorization", ViewModel.AuthToken);
            webView.SetWebChromeClient (chromeClient);
            webView.LoadUrl (ViewModel.Url, headers);
        }

        public override void OnActivityResult (int requestCode, int resultCode, Intent intent) {
            // Results for any other request code go straight to the base handler.
            if (requestCode == 1) {
                if (mUploadMessage == null) return;
                Android.Net.Uri result = null;
                if (intent != null) {
                    result = intent.Data;
                }

                // ParseResult turns the result code and intent into an array of Uris, or null when
                // the pick was cancelled. Clearing the field afterwards lets a later chooser start
                // fresh.
                mUploadMessage.OnReceiveValue (global::Android.Webkit.WebChromeClient.FileChooserParams.ParseResult (resultCode, intent));
                mUploadMessage = null;
            }
            base.OnActivityResult (requestCode, resultCode, intent);
        }

        protected override void OnInitializeControls () {
            base.OnInitializeControls ();
            var toolbar = View.FindViewById<Android.Support.V7.Widget.Toolbar> (Resource.Id.toolbar);
            // The host activity must be a RootView, because both the arrow drawable and the action
            // bar are set up against it.
            RootView root = Activity as RootView;
            var arrow = Android.Support.V4.Content.ContextCompat.GetDrawable (root, Resource.Drawable.left_drawer_icon);
            InitializeActionBar (root, toolbar, arrow);

            InitializeWebView ();
        }
    }
}
