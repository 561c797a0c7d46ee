namespace MvvmCore.ViewModels.Navigation
{
    /// <summary>
    /// Navigation payload for the 3-D Secure web page.
    /// </summary>
    public class Web3DSecureNavigation
    {
        /// <summary>
        /// Url to display in WebView.
        /// </summary>
        public string Url { get; set; }

        /// <summary>
        /// Url that processed by server after user validation on 3DSecure page.
        /// </summary>
        public string ProcessedPaymentPageUrl { get; set; }
    }
}
