/*
 * Asks the server for the current Litecoin reserve through the v1/status reserve endpoint, names
 * the currency by its CurrencyCode number, and rounds the decimal it gets back.
 */
using System;
using System.Threading.Tasks;
using FennoVex.ApiShared;
using FennoVex.Core.SAL.Abstraction;
using FennoVex.Core.SAL.Abstraction.Rest;
using FennoVex.Core.SAL.Abstraction.Sevices.Authorization;
using FennoVex.Core.AL.Abstraction;
using FennoVex.Core.Common;

namespace FennoVex.Core.SAL.Implementation.Sevices.Reserve
{
    public class LitecoinReserveRemoteService : BaseRemoteService, ILitecoinReserveRemoteService
    {
        public LitecoinReserveRemoteService(IRestService restService, ITokenService tokenService,
            IBuildConfiguration buildConfiguration, ISettingsProvider settingsProvider) : base(restService,
            tokenService, buildConfiguration, settingsProvider)
        {
        }

        /// <summary>
        /// Builds the same request as the Bitcoin reserve service except for the query currency. It
        /// passes no cancellation token and gets authorization from GetAuthToken in the base class.
        /// </summary>
        public async Task<decimal> GetReserve()
        {
            var authToken = GetAuthToken();
            var res = await _restService.GetRequestAsync<decimal>($"{Utils.MakeUrl("v1/status", "reserve")}?currency={(int)CurrencyCode.Litecoin}", authToken: authToken);
            // Rounds with the shared crypto digit count from Constants, using banker's rounding,
            // which is the decimal default for midpoint values.
            return Math.Round(res, Constants.CryptoCurrency_DigitsAfterDecimalPoint);
        }
    }
}
