/*
 * Fetches exchange rates for one currency from the anonymous rates remote service and turns each
 * DTO into an ExchangeRateModel. Rates whose currencies the mapper cannot translate are dropped.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using FennoVex.ApiShared;
using FennoVex.Core.BLL.Abstraction.Models;
using FennoVex.Core.BLL.Abstraction.Services;
using FennoVex.Core.Common;
using FennoVex.Core.SAL.Abstraction.Sevices;
using System.Collections.Generic;

namespace FennoVex.Core.BLL.Implementation.Services
{
    public class RatesAnonimousService: IRatesAnonimousService
    {
        private readonly IRatesAnonimousRemoteService _ratesRemoteService;

        private readonly IMapper<CurrencyCode, Currency?> _currencyMapper;

        public RatesAnonimousService(IRatesAnonimousRemoteService ratesRemoteService, IMapper<CurrencyCode, Currency?> currencyMapper)
        {
            _ratesRemoteService = ratesRemoteService ?? throw new ArgumentNullException(nameof(ratesRemoteService));
            _currencyMapper = currencyMapper ?? throw new ArgumentNullException(nameof(currencyMapper));
        }

        /// <summary>
        /// The BLL currency is converted to a CurrencyCode before the remote call.
        /// </summary>
        public async Task<IEnumerable<ExchangeRateModel>> GetRatesAsync(Currency currency)
        {
            var dtos = await _ratesRemoteService.GetRate(_currencyMapper.ToEntity(currency));

            // The Select and Where chain is deferred, so the conversion happens when the caller
            // enumerates, and again on each enumeration.
            return dtos.Select(dto =>
            {
                // ToModel returns a nullable Currency, which is null for a code that has no app
                // currency.
                var from = _currencyMapper.ToModel(dto.From);
                var to = _currencyMapper.ToModel(dto.To);
                // Example: if From maps to a currency but To maps to null, this yields null and
                // the Where below removes it. The result can therefore be shorter than the DTO
                // list, or empty.
                if (!from.HasValue || !to.HasValue)
                    return (ExchangeRateModel) null;
                return new ExchangeRateModel()
                {
                    From = from.Value,
                    To = to.Value,
                    Rate = dto.Rate,
                    Timestamp = dto.Timestamp,
                    RecencyToken = dto.RecencyToken
                };
            }).Where(rateModel => rateModel != null);
        }

      
    }
}
