/*
 * Fetches exchange rates for one currency from the anonymous fx status endpoint, with no auth
 * token and no way to cancel the request.
 */
using FennoVex.ApiShared;
using FennoVex.ApiShared.DTO;
using FennoVex.Core.AL.Abstraction;
using FennoVex.Core.SAL.Abstraction.Rest;
using FennoVex.Core.SAL.Abstraction.Sevices;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
namespace FennoVex.Core.SAL.Implementation.Sevices
{
    public class RatesAnonimousRemoteService : IRatesAnonimousRemoteService
    {
        // Private fields
        // ============================================================================================================
        private readonly IRestService _restService;

        // Lifespan
        // ============================================================================================================
        public RatesAnonimousRemoteService(IRestService restService)
        {
            _restService = restService;
        }

        // Public methods
        // ============================================================================================================
        public async Task<IEnumerable<ExchangeRate>> GetRate(CurrencyCode code)
        {
            // The currency goes into the query as its numeric enum value rather than its name,
            // unlike the transaction history requests, which interpolate the enum name.
            string url = $"{Utils.MakeUrl("v1/status", "fx/anonym")}?currencyCode={(int)code}";

            // The result is deserialized as a List<ExchangeRate> and returned as an IEnumerable.
            return await _restService.GetRequestAsync<List<ExchangeRate>>(url, default(CancellationToken));
        }
    }
}
