/*
 * Fetches exchange rates for a currency, with no raw-rate switch and no cancellation token.
 */
using FennoVex.Core.BLL.Abstraction.Models;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace FennoVex.Core.BLL.Abstraction.Services
{
    public interface IRatesAnonimousService
    {

        Task<IEnumerable<ExchangeRateModel>> GetRatesAsync(Currency currency);
    }
}
