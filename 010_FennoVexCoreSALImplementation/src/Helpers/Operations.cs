using FennoVex.ApiShared;

namespace FennoVex.Core.SAL.Implementation.Helpers
{
    /// <summary>
    /// Operation types of a fee token.
    /// </summary>
    public static class Operations
    {
        /// <summary>
        /// Buying crypto on the exchange, whose fee token is fetched for PurchaseTypes.Exchange.
        /// </summary>
        public const int BuyCrypto = (int)PurchaseTypes.Exchange;
    }
}
