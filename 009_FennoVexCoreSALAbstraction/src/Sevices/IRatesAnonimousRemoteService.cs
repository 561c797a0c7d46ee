/*
 * Fetches exchange rates for one currency code as a sequence; it takes no cancellation token.
 */
using FennoVex.ApiShared;
using FennoVex.ApiShared.DTO;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace FennoVex.Core.SAL.Abstraction.Sevices
{
    public interface IRatesAnonimousRemoteService
    {
        Task<IEnumerable<ExchangeRate>> GetRate(CurrencyCode code);
    }
}
