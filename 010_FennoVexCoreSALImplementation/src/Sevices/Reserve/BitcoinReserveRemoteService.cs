/*
 * Asks the server for the current Bitcoin reserve through the v1/status reserve endpoint and
 * rounds the decimal it returns to the crypto digit count kept in Constants.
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
    public class BitcoinReserveRemoteService : BaseRemoteService, IBitcoinReserveRemoteService
    {
        public BitcoinReserveRemoteService(IRestService restService, ITokenService tokenService,
            IBuildConfiguration buildConfiguration, ISettingsProvider settingsProvider) : base(restService,
            tokenService, buildConfiguration, settingsProvider)
        {
        }

        /// <summary>
        /// The currency goes into the query string as the integer value of CurrencyCode.Bitcoin,
        /// after the URL that MakeUrl builds. No cancellation token is passed, so the request
        /// cannot be cancelled from here.
        /// </summary>
        public async Task<decimal> GetReserve()
        {
            var authToken = GetAuthToken();
            var res = await _restService.GetRequestAsync<decimal>($"{Utils.MakeUrl("v1/status", "reserve")}?currency={(int)CurrencyCode.Bitcoin}", authToken: authToken);
            // Math.Round on a decimal rounds midpoints to the even neighbour by default, at the
            // position set by Constants.CryptoCurrency_DigitsAfterDecimalPoint.
            return Math.Round(res, Constants.CryptoCurrency_DigitsAfterDecimalPoint);
        }
    }
}
