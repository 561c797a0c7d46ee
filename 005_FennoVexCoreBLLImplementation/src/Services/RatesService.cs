/*
 * Fetches exchange rates from the remote rates service through two queries, general rates with an
 * optional raw flag and payment-terminal rates. Both pass through one private converter, which
 * turns the DTOs into ExchangeRateModel values. Pairs whose currencies cannot be mapped are
 * dropped, so both queries follow the same conversion rule.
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
using FennoVex.ApiShared.DTO;

namespace FennoVex.Core.BLL.Implementation.Services
{
    public class RatesService: IRatesService
    {
        private readonly IRatesRemoteService _ratesRemoteService;

        private IMapper<CurrencyCode, Currency?> _currencyMapper;

        public RatesService(IRatesRemoteService ratesRemoteService, IMapper<CurrencyCode, Currency?> currencyMapper)
        {
            _ratesRemoteService = ratesRemoteService ?? throw new ArgumentNullException(nameof(ratesRemoteService));
            _currencyMapper = currencyMapper ?? throw new ArgumentNullException(nameof(currencyMapper));
        }

        /// <summary>
        /// The conversion is deferred: nothing is mapped until the returned sequence is enumerated,
        /// and it is redone on each enumeration.
        /// </summary>
        private IEnumerable<ExchangeRateModel> ExchangeRateToExchangeRateModel(IEnumerable<ExchangeRate> dtos)
        {
            return dtos.Select(dto =>
            {
                var from = _currencyMapper.ToModel(dto.From);
                var to = _currencyMapper.ToModel(dto.To);
                // Example: a DTO whose From code maps but whose To code returns null becomes null
                // here, and the Where filter removes it. Three DTOs with one unmappable pair
                // therefore yield two models.
                if (!from.HasValue || !to.HasValue)
                    return (ExchangeRateModel)null;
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

        /// <summary>
        /// useRawRate is passed unchanged to the remote call and defaults to false.
        /// </summary>
        public async Task<IEnumerable<ExchangeRateModel>> GetRatesAsync(Currency currency, bool useRawRate = false)
        {
            var dtos = await _ratesRemoteService.GetRates(_currencyMapper.ToEntity(currency), useRawRate);
            return ExchangeRateToExchangeRateModel(dtos);
        }

        /// <summary>
        /// This query takes no raw flag but uses the same conversion and dropping rule as
        /// GetRatesAsync.
        /// </summary>
        public async Task<IEnumerable<ExchangeRateModel>> GetPaymentTerminalRatesAsync(Currency currency)
        {
            var dtos = await _ratesRemoteService.GetPaymentTerminalRates(_currencyMapper.ToEntity(currency));
            return ExchangeRateToExchangeRateModel(dtos);
        }
      
    }
}
