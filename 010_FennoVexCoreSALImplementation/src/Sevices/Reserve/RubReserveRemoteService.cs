/*
 * Fetches the ruble reserve from the v1/status reserve endpoint, choosing the currency by the
 * integer value of CurrencyCode.Ruble, and rounds the result to eight decimal places.
 */
using System;
using System.Threading.Tasks;
using FennoVex.ApiShared;
using FennoVex.Core.SAL.Abstraction;
using FennoVex.Core.SAL.Abstraction.Rest;
using FennoVex.Core.SAL.Abstraction.Sevices.Authorization;
using FennoVex.Core.AL.Abstraction;

namespace FennoVex.Core.SAL.Implementation.Sevices.Reserve
{
    public class RubReserveRemoteService : BaseRemoteService, IRubReserveRemoteService
    {
        public RubReserveRemoteService(IRestService restService, ITokenService tokenService, IBuildConfiguration buildConfiguration,
            ISettingsProvider settingsProvider) : base(restService, tokenService, buildConfiguration, settingsProvider)
        {
        }

        /// <summary>
        /// Passes no cancellation token and gets authorization from GetAuthToken in the base class.
        /// </summary>
        public async Task<decimal> GetReserve()
        {
            var authToken = GetAuthToken();
            var res = await _restService.GetRequestAsync<decimal>($"{Utils.MakeUrl("v1/status", "reserve")}?currency={(int)CurrencyCode.Ruble}", authToken: authToken);
            // Eight places is a literal here, not the Constants value. Ties round to even, so
            // 1.123456785 becomes 1.12345678 and 1.123456775 also becomes 1.12345678.
            return Math.Round(res, 8);
        }
    }
}
