/*
 * Holds the app's fixed settings, shared across the code: resource and database names, storage and
 * navigation keys, decimal precision, item counts, update intervals, payment methods, links and an
 * amount ceiling.
 */
namespace FennoVex.Core.Common
{
    public static class Constants
    {
        public const string RootFolderForResources = "FennoVexResources/Text";
        public const string GeneralNamespace = "FennoVex";

        public const string PinKey = "PinKey";

        /// <summary>
        /// Secure-storage key of the device key that PIN registration stores.
        /// </summary>
        public const string DeviceKey = "dkey";

        public const string DatabaseName = "FennoVex.db";

        public const string Navigation_ClearStack = "ClearStack";
        public const string Navigation_ClearFragmentStack = "ClearFragmentStack";

        /// <summary>
        /// Decimal-place counts: cryptocurrency amounts use 8 and ruble amounts use 2.
        /// </summary>
        public const int CryptoCurrency_DigitsAfterDecimalPoint = 8;
        public const int Ruble_DigitsAfterDecimalPoint = 2;

        public const int ItemsHistory_Take = 30;
        public const int ItemsNews_Take = 5;

        /// <summary>
        /// Both intervals are stored as text in hours:minutes:seconds form, so callers must parse
        /// them; TimeSpan.Parse turns "00:01:00" into one minute.
        /// </summary>
        public const string DefaultInfoMessagesDataUpdateInterval = "00:01:00";
        public const string DefaultInfoMessagesCollectionUpdateInterval = "00:01:00";

        public static readonly string[] SupportedPaymentMethods = new string[] { "RalnoTec", "PaynetEasy" };

        public const string PromoSiteUrl = "https://promo-site.example/";
        public const string TelegramChat = "https://t.me/examplechat";

        public const string AppName = "Sample Wallet";

        public const string CorrelationIdHeaderName = "x-correlation-id";

        /// <summary>
        /// Being decimal, the one-million ceiling compares exactly with decimal amounts.
        /// </summary>
        public const decimal MaxAmountSalesBtc = 1000000;
    }
}
