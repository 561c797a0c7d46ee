/*
 * Loads remote configuration: general settings per app currency, terminal settings, custom texts
 * for acquirer errors, available payment currency codes, server addresses and feature flags.
 */
using FennoVex.ApiShared;
using FennoVex.Core.AL.Abstraction;
using FennoVex.Core.SAL.Abstraction.Dto;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace FennoVex.Core.SAL.Abstraction.Sevices
{
    public interface ISettingsRemoteService
    {

        /// <summary>
        /// paymentCurrency defaults to CurrencyCode.RUB when omitted.
        /// </summary>
        Task<RemoteSettings> RetrieveSettingsAsync(CurrencyCode appCurrency, CurrencyCode paymentCurrency = CurrencyCode.RUB);

        Task<PaymentTerminalSettingsDto> RetrieveTerminalSettingsAsync();

        /// <summary>
        /// Type and Source default to "acquirer" and "pne"; named arguments must use these
        /// capitalized parameter names.
        /// </summary>
        Task<List<AcquirerErrorCustomText>> RetrieveAcquirerErrorsCustomTextAsync(string Type = "acquirer", string Source = "pne");

        Task<List<string>> RetrieveAvailablePaymentCurrencyCodesAsync();

        Task<ServerAdressesDto> RetrieveServerAdressesAsync();

        Task<FeaturesDto> GetFeaturesAsync();
    }
}
