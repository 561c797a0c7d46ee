/*
 * Transaction id and page URL passed to WebTransactionInfoViewModel and saved from it.
 */
namespace MvvmCore.ViewModels.Navigation
{
    public class WebTransactionInfoNavObject
    {
        public string TransactionId { get; set; }
        public string TransactionPageUrl { get; set; }
    }
}
