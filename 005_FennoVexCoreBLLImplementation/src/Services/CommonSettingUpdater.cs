/*
 * Pulls one remote settings record, chosen by an app currency and a payment currency, and copies
 * its fields onto the settings provider it is given. Both currencies pass through the
 * service-layer CurrencyCode mapper before the remote call. Everything is written into the
 * caller's provider, so the updated values live there and not in this class. The method is
 * virtual, so a derived updater can override it to change or extend what gets copied.
 */
using System;
using System.Threading.Tasks;
using FennoVex.Core.BLL.Abstraction;
using FennoVex.Core.BLL.Abstraction.Models;
using FennoVex.Core.BLL.Abstraction.Services;
using FennoVex.Core.Common;
using FennoVex.Core.SAL.Abstraction.Sevices;
using FennoVex.Core.AL.Abstraction;
using FennoVex.ApiShared;
using MvvmCross.Platform;

namespace FennoVex.Core.BLL.Implementation.Services
{
    public class CommonSettingUpdater : ISettingUpdater
    {
        private readonly IMapper<FennoVex.Core.AL.Abstraction.Dto.Currency, Currency> _alCurrencyMapper;
        private readonly ISettingsRemoteService _settingRemoteService;
        private readonly IMapper<CurrencyCode, Currency?> _salCurrencyMapper;

        public CommonSettingUpdater(ISettingsRemoteService settingRemoteService, IMapper<FennoVex.Core.AL.Abstraction.Dto.Currency, Currency> alCurrencyMapper, IMapper<CurrencyCode, Currency?> salCurrencyMapper)
        {
            _settingRemoteService = settingRemoteService ?? throw new ArgumentNullException(nameof(settingRemoteService));
            _alCurrencyMapper = alCurrencyMapper ?? throw new ArgumentNullException(nameof(alCurrencyMapper));
            _salCurrencyMapper = salCurrencyMapper ?? throw new ArgumentNullException(nameof(salCurrencyMapper));
        }

        /// <summary>
        /// The provider comes in as an argument rather than a field, so one updater instance can
        /// fill any provider; appCurrency defaults to RUB when the caller omits it.
        /// </summary>
        public virtual async Task UpdateSettingsAsync(Currency paymentCurrency, ISettingsProvider _settingsProvider, Currency appCurrency = Currency.RUB)
        {
            // The remote call takes appCurrency first and paymentCurrency second, which is the
            // reverse of this method's parameter order. If the call throws, none of the
            // assignments below run and the provider keeps all its old values.
            var remoteSettings
                = await _settingRemoteService.RetrieveSettingsAsync(_salCurrencyMapper.ToEntity(appCurrency), _salCurrencyMapper.ToEntity(paymentCurrency));
            

            // Values are copied exactly as received, with no range or null checks, so limits such
            // as the minimum and maximum sums below are only as consistent as the remote record.
            _settingsProvider.PromoSiteUrl = remoteSettings.PromoSiteUrl;
            _settingsProvider.HelpPageUrl = remoteSettings.HelpPageUrl;
            _settingsProvider.TelegramChat = remoteSettings.TelegramChat;
            _settingsProvider.SupportEmail = remoteSettings.SupportEmail;
            _settingsProvider.MinInAmount = remoteSettings.MinInAmount;
            _settingsProvider.MinOutAmount = remoteSettings.MinOutAmount;
            _settingsProvider.ConfirmationsRecommended = remoteSettings.ConfirmationsRecommended;
            _settingsProvider.MinFiatPurchaseSum = remoteSettings.MinFiatPurchaseSum;
            _settingsProvider.MaxFiatPurchaseSum = remoteSettings.MaxFiatPurchaseSum;
            _settingsProvider.MaxDepositSum = remoteSettings.MaxDepositSum;
            _settingsProvider.MaxWithdrawSum = remoteSettings.MaxWithdrawSum;
            _settingsProvider.MinWithdrawSum = remoteSettings.MinWithdrawSum;
            _settingsProvider.MinTransferSum = remoteSettings.MinTransferSum;
            _settingsProvider.ReferralReward = remoteSettings.ReferralReward;
            _settingsProvider.MaxFXPeopleRate = remoteSettings.MaxFXPeopleRate;
            _settingsProvider.InfoMessagesDataUpdateInterval = remoteSettings.InfoMessagesCollectionUpdateInterval;
            _settingsProvider.InfoMessagesCollectionUpdateInterval = remoteSettings.InfoMessagesCollectionUpdateInterval;
            // The provider's LiveChatEnabled flag is filled from the remote supportChatEnabled
            // field.
            _settingsProvider.LiveChatEnabled = remoteSettings.supportChatEnabled;
            _settingsProvider.MinOrderBuySum = remoteSettings.MinOrderBuySum;
        }
    }
}
