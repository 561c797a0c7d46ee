using FennoVex.ApiShared;

namespace FennoVex.Core.SAL.Implementation.Helpers
{
    /// <summary>
    /// Names an exchange market by its two currencies.
    /// </summary>
    public static class CurrencyPairConverter
    {
        /// <summary>
        /// The numeric codes joined by an underscore, e.g. BTC and RUB give "1001_643"; numbers,
        /// because several enum names share a value.
        /// </summary>
        public static string Convert(CurrencyCode crypto, CurrencyCode fiat)
        {
            return (int)crypto + "_" + (int)fiat;
        }
    }
}
