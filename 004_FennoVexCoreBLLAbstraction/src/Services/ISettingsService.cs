/*
 * Holds app-wide settings: the selected payment, crypto and history currencies, payment, deposit,
 * withdrawal and transfer limits, support and site links, and the intervals for refreshing info
 * messages. The UpdateSettingsAsync overloads refresh these values, taking an app currency, a
 * payment currency and optional updaters. Callers can watch the SettingsChanged and UpdateFinished
 * events. Most members are read-only; the three currency selections, InfoMessageIdToOpen,
 * VerificationSmsCode and ExchangeAvailable can be set.
 */
using FennoVex.Core.BLL.Abstraction.Models;
using FennoVex.Core.AL.Abstraction;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace FennoVex.Core.BLL.Abstraction.Services
{
    public interface ISettingsService
    {

        Task UpdateSettingsAsync();
        /// <summary>
        /// settingUpdatersList defaults to null, so both overloads can be called without any
        /// updaters.
        /// </summary>
        Task UpdateSettingsAsync(Currency appCurrency, IEnumerable<ISettingUpdater> settingUpdatersList = null);
        Task UpdateSettingsAsync(Currency appCurrency, Currency paymentCurrency, IEnumerable<ISettingUpdater> settingUpdatersList = null);

        Currency CurrentPaymentCurrency { get; set; }
        Currency CurrentCryptoCurrency { get; set; }
        Currency TransactionHistoryCryptoCurrency { get; set; }

        List<AcquirerErrorCustomText> AcquirerErrors { get; }
        List<string> AvailablePaymentCurrencyCodes { get; }

        /// <summary>
        /// These limits take one currency, whereas the proxy's versions also need an app currency.
        /// </summary>
        decimal GetMaxPaymentCurrencySum(Currency currency);
        decimal GetMinPaymentCurrencySum(Currency currency);

        string PromoSiteUrl { get; }
        string PaymentTerminalLocationUrl { get; }
        bool PaymentTerminalIsEnabled { get; }
        decimal PaymentTerminalMaxSum { get; }

        string TelegramChat { get; }
        string SupportEmail { get; }
        decimal MinOutAmount { get; }
        decimal MinInAmount { get; }
        decimal ReferralReward { get; }
        decimal MaxFXPeopleRate { get; }
        int ConfirmationsRecommended { get; }
        decimal MaxDepositSum { get; }
        decimal MaxWithdrawSum { get; }
        decimal MinWithdrawSum { get; }
        decimal MinTransferSum { get; }
        decimal MaxFiatPurchaseSum { get; }
        decimal MinFiatPurchaseSum { get; }

        string InfoMessageIdToOpen { get; set; }

        TimeSpan InfoMessagesDataUpdateInterval { get; }
        TimeSpan InfoMessagesCollectionUpdateInterval { get; }

        string VerificationSmsCode { get; set; }

        event EventHandler SettingsChanged;

        bool LiveChatEnabled { get; }
        ServerAdresses ServersAdresses { get; }
        string HelpPageUrl { get; }

        event EventHandler UpdateFinished;

        bool ExchangeAvailable { get; set; }

        decimal MinOrderBuySum { get; }

    }
}
