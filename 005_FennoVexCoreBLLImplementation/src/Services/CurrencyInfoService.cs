/*
 * Returns currency descriptions through the static Currencies lookups, and builds the
 * payment-currency list from the codes held by the settings service.
 */
using System;
using System.Collections.Generic;
using FennoVex.Core.BLL.Abstraction.Models;
using FennoVex.Core.BLL.Abstraction.Services;

namespace FennoVex.Core.BLL.Implementation.Services
{
    public class CurrencyInfoService : ICurrencyInfoService
    {
        private readonly ISettingsService _settingsService;

        public CurrencyInfoService(ISettingsService settingsService)
        {
            _settingsService = settingsService ?? throw new ArgumentNullException(nameof(settingsService));
        }

        /// <summary>
        /// Produces one entry per code, in the order the settings service holds them. A duplicate
        /// code gives a duplicate entry, and an empty code list gives an empty result.
        /// </summary>
        public List<CurrencyInfo> GetAvailablePaymentCurrencies()
        {
            var result = new List<CurrencyInfo>();
            foreach (var currencyCode in _settingsService.AvailablePaymentCurrencyCodes)
            {
                result.Add(Currencies.GetCurrencyInfo(currencyCode));
            }
            return result;
        }
        public CurrencyInfo GetCurrencyInfo(Currency currency)
        {
            // The dictionary indexer throws KeyNotFoundException for a currency that has no entry.
            return Currencies.CurrenciesDictionary[currency];
        }

        /// <summary>
        /// The int and string overloads both defer to the matching Currencies.GetCurrencyInfo
        /// overload.
        /// </summary>
        public CurrencyInfo GetCurrencyInfo(int currency)
        {
            return Currencies.GetCurrencyInfo(currency);
        }

        public CurrencyInfo GetCurrencyInfo(string currency)
        {
            return Currencies.GetCurrencyInfo(currency);
        }
    }
}
