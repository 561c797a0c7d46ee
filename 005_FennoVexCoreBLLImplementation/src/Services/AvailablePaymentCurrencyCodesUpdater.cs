/*
 * Fetches the list of available payment currency codes from the remote settings service and stores
 * it on the settings provider passed in. Its call shape matches the other settings updaters, so it
 * can run in the same update sequence.
 */
using System;
using System.Threading.Tasks;
using FennoVex.Core.BLL.Abstraction;
using FennoVex.Core.BLL.Abstraction.Models;
using FennoVex.Core.BLL.Abstraction.Services;
using FennoVex.Core.SAL.Abstraction.Sevices;
using System.Collections.Generic;
using FennoVex.Core.AL.Abstraction;
namespace FennoVex.Core.BLL.Implementation.Services
{
    public class AvailablePaymentCurrencyCodesUpdater : IAvailablePaymentCurrencyCodesUpdater
    {
        private readonly ISettingsRemoteService _settingRemoteService;

        public AvailablePaymentCurrencyCodesUpdater(ISettingsRemoteService settingRemoteService)
        {
            _settingRemoteService = settingRemoteService ?? throw new ArgumentNullException(nameof(settingRemoteService));
        }

        public async Task UpdateSettingsAsync(Currency paymentCurrency, ISettingsProvider _settingsProvider, Currency appCurrency = Currency.RUB)
        {
            List<string> existingCurrencyList = new List<string>();

            // If the remote call throws, the assignment below never runs and the provider keeps
            // its previous list.
            existingCurrencyList = await _settingRemoteService.RetrieveAvailablePaymentCurrencyCodesAsync();

            // The provider's list is replaced as a whole, so earlier codes are dropped rather than
            // merged.
            _settingsProvider.AvailablePaymentCurrencyCodes = existingCurrencyList;
        }
    }
}
