/*
 * Fetches exchange rates for a currency code, passing a useRawRate flag, or fetches the separate
 * payment terminal rate list.
 */
using FennoVex.ApiShared;
using FennoVex.ApiShared.DTO;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace FennoVex.Core.SAL.Abstraction.Sevices
{
    public interface IRatesRemoteService
    {
        Task<IEnumerable<ExchangeRate>> GetRates(CurrencyCode code, bool useRawRate);
        Task<IEnumerable<ExchangeRate>> GetPaymentTerminalRates(CurrencyCode code);
    }
}
