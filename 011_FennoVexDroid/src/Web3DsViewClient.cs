using System;
using Android.Webkit;
using Android.OS;
using FennoVex.Core.MvvmCore;

namespace FennoVex.Droid
{
    /// <summary>
    /// Passes each URL the WebView navigates to on to the view model's redirect command. The base
    /// result is always returned, so this client never stops a load itself.
    /// </summary>
    public class Web3DsViewClient : WebViewClient
    {
        private readonly Web3DSecureViewModel _web3DSecureViewModel;

        public Web3DsViewClient(Web3DSecureViewModel web3DSecureViewModel)
        {
            _web3DSecureViewModel = web3DSecureViewModel ?? throw new ArgumentNullException(nameof(web3DSecureViewModel));
        }

        private void HandleUrl(string url)
        {
            _web3DSecureViewModel.HandleRedirectCommand.Execute(url);
        }

        public override bool ShouldOverrideUrlLoading(WebView view, IWebResourceRequest request)
        {
            // A null request or URL is skipped.
            if (request?.Url is {} url)
            {
                HandleUrl(url.ToString());
            }

            return base.ShouldOverrideUrlLoading(view, request);
        }

        [System.Obsolete]
        public override bool ShouldOverrideUrlLoading(WebView view, string url)
        {
            // From API N the request overload is called instead. Limiting this to older versions
            // keeps a URL from being handled twice.
            if (Build.VERSION.SdkInt < BuildVersionCodes.N)
            {
                HandleUrl(url);
            }

            return base.ShouldOverrideUrlLoading(view, url);
        }

        /// <summary>
        /// This is called for every resource, not only page navigations, and off the UI thread, so
        /// its URLs do not go to the command.
        /// </summary>
        public override WebResourceResponse ShouldInterceptRequest(WebView view, IWebResourceRequest request)
        {
            return base.ShouldInterceptRequest(view, request);
        }

        [System.Obsolete]
        public override WebResourceResponse ShouldInterceptRequest(WebView view, string url)
        {
            // Before Lollipop only this string overload is called.
            return base.ShouldInterceptRequest(view, url);
        }
    }
}
