/*
 * Fetches exchange rates for a currency, raw ones if asked, and a separate set for payment
 * terminals; neither call can be cancelled.
 */
using FennoVex.Core.BLL.Abstraction.Models;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace FennoVex.Core.BLL.Abstraction.Services
{
    public interface IRatesService
    {
        Task<IEnumerable<ExchangeRateModel>> GetRatesAsync(Currency currency, bool useRawRate = false);
        Task<IEnumerable<ExchangeRateModel>> GetPaymentTerminalRatesAsync(Currency currency);
    }
}
