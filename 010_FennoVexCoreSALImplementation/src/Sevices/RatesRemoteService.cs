/*
 * Retrieves exchange-rate lists from two endpoints and checks them before returning them. Both
 * public methods build a query URL and hand it to one private method. That method sends an
 * authenticated GET and throws RemoteSyncException in three cases: the list is null or empty, a
 * From/To pair appears more than once, or raw rates were not requested and no rate carries a
 * RecencyToken.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using FennoVex.ApiShared;
using FennoVex.ApiShared.DTO;
using FennoVex.Core.AL.Abstraction;
using FennoVex.Core.SAL.Abstraction.Rest;
using FennoVex.Core.SAL.Abstraction.Sevices;
using FennoVex.Core.SAL.Abstraction.Sevices.Authorization;
using FennoVex.Core.SAL.Implementation.Sevices.Reserve;
using System;
using FennoVex.Core.SAL.Abstraction.Exceptions;

namespace FennoVex.Core.SAL.Implementation.Sevices
{
    public class RatesRemoteService :BaseRemoteService, IRatesRemoteService
    {
        public RatesRemoteService(IRestService restService, ITokenService tokenService, IBuildConfiguration buildConfiguration, ISettingsProvider settingsProvider) 
            :base(restService, tokenService, buildConfiguration, settingsProvider) {}

        /// <summary>
        /// The useRawRate flag only switches off the RecencyToken requirement; the empty and
        /// duplicate checks always apply.
        /// </summary>
        private async Task<IEnumerable<ExchangeRate>> GetRatesTask(string url,bool useRawRate)
        {
            string authToken = GetAuthToken();
            var result = await _restService.GetRequestAsync<List<ExchangeRate>>(url, default(CancellationToken), authToken);

            if (result == null || result.Count() == 0)
            {
                throw new RemoteSyncException("wrong data models");
            }
            // With useRawRate false, a list where every RecencyToken is null is rejected, but a
            // single rate carrying a token is enough to pass.
            if (!result.Any(s => s.RecencyToken != null) && !useRawRate)
            {
                throw new RemoteSyncException("wrong data models");
            }
            foreach (var rate in result)
            {
                // Each rate counts its own pair across the whole list. Two entries with the same
                // From and To fail, while A→B and B→A together are allowed.
                if (result.Count(s => s.From == rate.From && s.To == rate.To) > 1)
                {
                    throw new RemoteSyncException("wrong data models");
                }
            }

            return result;
        }
        
        public async Task<IEnumerable<ExchangeRate>> GetRates(CurrencyCode currencyCode, bool useRawRate)
        {
            // The currency code is sent as its integer value, and useRawRate is sent as a boolean
            // string.
            var query = $"{Utils.MakeUrl("v1/status", "fx")}?currencyCode={(int)currencyCode}&useRawRate={useRawRate}";

            return  await GetRatesTask(query,useRawRate);
        
        }

        public async Task<IEnumerable<ExchangeRate>> GetPaymentTerminalRates(CurrencyCode currencyCode)
        {
            var query = $"{Utils.MakeUrl("v1/status", "terminals", "rates")}?currencyCode={(int)currencyCode}";

            // Terminal rates are always validated as raw rates, so they need no RecencyToken.
            return await GetRatesTask(query,true);
        }
    }
}
