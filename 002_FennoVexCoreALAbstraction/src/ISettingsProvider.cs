/*
 * Declares the stored settings: minimum and maximum payment sums kept per Currency through Set and
 * Get method pairs, and plain properties for other limits, URLs, feature switches, the chosen
 * currencies and the info-message refresh intervals.
 */
using System;
using System.Collections.Generic;
using FennoVex.Core.AL.Abstraction.Dto;

namespace FennoVex.Core.AL.Abstraction
{
    /// <summary>
    /// Application settings kept on the device.
    /// </summary>
    public interface ISettingsProvider
    {
        /// <summary>
        /// Keyed by currency, so each payment currency keeps its own maximum, read back through
        /// GetMaxPaymentCurrencySum.
        /// </summary>
        void SetMaxPaymentCurrencySum(Currency currency, decimal value);

        decimal GetMaxPaymentCurrencySum(Currency currency);

        void SetMinPaymentCurrencySum(Currency currency, decimal value);

        decimal GetMinPaymentCurrencySum(Currency currency);

        List<AcquirerErrorCustomText> AcquirerErrors { get; set; }

        /// <summary>
        /// Codes are strings here, not Currency values.
        /// </summary>
        List<string> AvailablePaymentCurrencyCodes { get; set; }

        /// <summary>
        /// Three separate choices: the working crypto currency, the payment currency and the
        /// currency the transaction history shows.
        /// </summary>
        Currency CurrentCryptoCurrency { get; set; }

        Currency CurrentPaymentCurrency { get; set; }

        Currency TransactionHistoryCryptoCurrency { get; set; }

        string PromoSiteUrl { get; set; }

        string HelpPageUrl { get; set; }

        string SupportEmail { get; set; }

        string PaymentTerminalLocationUrl { get; set; }

        bool PaymentTerminalIsEnabled { get; set; }

        decimal PaymentTerminalMaxSum { get; set; }

        string TelegramChat { get; set; }

        decimal MinOutAmount { get; set; }

        decimal MinInAmount { get; set; }

        decimal ReferralReward { get; set; }

        decimal MaxFXPeopleRate { get; set; }

        int ConfirmationsRecommended { get; set; }

        decimal MaxFiatPurchaseSum { get; set; }

        decimal MinFiatPurchaseSum { get; set; }

        decimal MaxDepositSum { get; set; }

        decimal MaxWithdrawSum { get; set; }

        decimal MinWithdrawSum { get; set; }

        decimal MinTransferSum { get; set; }

        string InfoMessageIdToOpen { get; set; }

        /// <summary>
        /// The info-message intervals are TimeSpan values, not milliseconds.
        /// </summary>
        TimeSpan InfoMessagesDataUpdateInterval { get; set; }

        TimeSpan InfoMessagesCollectionUpdateInterval { get; set; }

        bool LiveChatEnabled { get; set; }

        string VerificationSmsCode { get; set; }

        /// <summary>
        /// Holds the news, mailer, coin sender and KYC base addresses.
        /// </summary>
        ServerAdressesDto ServersAdresses { get; set; }

        bool ExchangeAvailable { get; set; }

        decimal MinOrderBuySum { get; set; }
    }
}
