/*
 * Gives synchronous access to the minimum and maximum payment sums for each payment currency,
 * fetching them from the server on first use. PaymentCurrencySettingsProxy records which
 * currencies it has already requested. The first lookup for a currency blocks while the settings
 * service runs PaymentCurrencySettingsUpdater. The limits are then read back from the settings
 * service. The updater maps both currencies to remote codes, fetches the settings and stores both
 * sums on the provider. InvalidateCache makes the next lookup fetch again.
 */
using FennoVex.Core.AL.Abstraction;
using FennoVex.Core.Common;
using FennoVex.ApiShared;
using FennoVex.Core.BLL.Abstraction;
using FennoVex.Core.BLL.Abstraction.Models;
using FennoVex.Core.BLL.Abstraction.Services;
using FennoVex.Core.SAL.Abstraction.Dto;
using FennoVex.Core.SAL.Abstraction.Sevices;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace FennoVex.Core.BLL.Implementation.Services.Setting
{
    public class PaymentCurrencySettingsProxy : IPaymentCurrencySettingsProxy
    {
        ISettingsService _settingsService;
        readonly IPaymentCurrencySettingsUpdater _paymentCurrencySettingsUpdater;

        /// <summary>
        /// Currencies already requested since construction or since the last InvalidateCache.
        /// </summary>
        List<Currency> _cachedPaymentCurrency;


        public PaymentCurrencySettingsProxy(ISettingsService settingsService,
                                            IPaymentCurrencySettingsUpdater paymentCurrencySettingsUpdater)
        {
            _settingsService = settingsService ?? throw new ArgumentNullException(nameof(settingsService));
            _paymentCurrencySettingsUpdater = paymentCurrencySettingsUpdater ?? throw new ArgumentNullException(nameof(paymentCurrencySettingsUpdater));

            _cachedPaymentCurrency = new List<Currency>();
        }

        private void CheckPaymentCurrencySettings(Currency paymentCurrency, Currency appCurrency)
        {
            // Example: GetMaxPaymentCurrencySum(X, HUF) adds X and fetches. A later
            // GetMinPaymentCurrencySum(X, HUF) finds X and skips the fetch. The currency is added
            // before the update runs, so a failed update is not retried until the cache is
            // cleared.
            if (!_cachedPaymentCurrency.Any(p => p==paymentCurrency))
            {
                _cachedPaymentCurrency.Add(paymentCurrency);
                // Only this single updater is handed to the settings service for the refresh.
                IEnumerable<ISettingUpdater> settingUpdaters = new List<ISettingUpdater>() { _paymentCurrencySettingsUpdater };

                // Waited for off the calling thread, so the getters read the limits it stores.
                Task.Run(() => _settingsService.UpdateSettingsAsync(appCurrency, paymentCurrency, settingUpdaters)).Wait();
            }
        }

        /// <summary>
        /// Only forgets which currencies were requested; limits already stored are left in place
        /// until the next fetch overwrites them.
        /// </summary>
        public void InvalidateCache()
        {
            _cachedPaymentCurrency.Clear();
        }

        public decimal GetMaxPaymentCurrencySum(Currency paymentCurrency, Currency appCurrency)
        {
            CheckPaymentCurrencySettings(paymentCurrency, appCurrency);
            // Returns whatever the settings service holds once the check above has finished.
            return _settingsService.GetMaxPaymentCurrencySum(paymentCurrency);
        }

        public decimal GetMinPaymentCurrencySum(Currency paymentCurrency, Currency appCurrency)
        {
            CheckPaymentCurrencySettings(paymentCurrency, appCurrency);
            return _settingsService.GetMinPaymentCurrencySum(paymentCurrency);
        }
    }

    /// <summary>
    /// Fetches min and max purchase sums for a payment and app currency pair and writes them onto
    /// the given settings provider.
    /// </summary>
    public class PaymentCurrencySettingsUpdater : IPaymentCurrencySettingsUpdater
    {
        readonly IMapper<FennoVex.Core.AL.Abstraction.Dto.Currency, Currency> _alCurrencyMapper;

        readonly ISettingsRemoteService _settingRemoteService;

        readonly IMapper<CurrencyCode, Currency?> _salCurrencyMapper;


        public PaymentCurrencySettingsUpdater(ISettingsRemoteService settingRemoteService,
                                              IMapper<FennoVex.Core.AL.Abstraction.Dto.Currency, Currency> alCurrencyMapper,
                                              IMapper<CurrencyCode, Currency?> salCurrencyMapper)
        {
            _settingRemoteService = settingRemoteService ?? throw new ArgumentNullException(nameof(settingRemoteService));
            _alCurrencyMapper = alCurrencyMapper ?? throw new ArgumentNullException(nameof(alCurrencyMapper));
            _salCurrencyMapper = salCurrencyMapper ?? throw new ArgumentNullException(nameof(salCurrencyMapper));
        }

        public async Task UpdateSettingsAsync(Currency paymentCurrency, ISettingsProvider _settingsProvider, Currency appCurrency = Currency.HUF)
        {
            // The remote request takes SAL currency codes, while the provider is keyed by the AL
            // currency type, so the payment currency is mapped both ways.
            var paymentCurrencycode = _salCurrencyMapper.ToEntity(paymentCurrency);
            var appCurrencyCode = _salCurrencyMapper.ToEntity(appCurrency);

            var paymentCurrencyAL = _alCurrencyMapper.ToEntity(paymentCurrency);

            // App currency goes first, payment currency second.
            var remoteSettingsDto = await _settingRemoteService.RetrieveSettingsAsync(appCurrencyCode, paymentCurrencycode);

            // Both limits are stored under the AL form of the payment currency.
            _settingsProvider.SetMaxPaymentCurrencySum(paymentCurrencyAL, remoteSettingsDto.MaxFiatPurchaseSum);
            _settingsProvider.SetMinPaymentCurrencySum(paymentCurrencyAL, remoteSettingsDto.MinFiatPurchaseSum);
        }
    }
}
