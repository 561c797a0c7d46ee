/*
 * Looks up the account's Litecoin holding. GetBalance sends an authorized GET for the account
 * balance document, using the token and REST client from the base class. It returns the first LTC
 * money entry as a DTO rather than a bare amount.
 */
using FennoVex.ApiShared;
using System;
using System.Linq;
using System.Threading;
using System.Net.Http;
using System.Threading.Tasks;

using MvvmCross.Platform;

using FennoVex.Core.SAL.Abstraction.Rest;

using FennoVex.Core.SAL.Implementation.Sevices.Reserve;
using FennoVex.Core.SAL.Abstraction.Sevices;

using FennoVex.Core.SAL.Abstraction.Sevices.Authorization;
using FennoVex.Core.AL.Abstraction;

namespace FennoVex.Core.SAL.Implementation.Sevices.Balance
{
    public class LitecoinBalanceRestService : BaseRemoteService, ILitecoinBalanceRestService, IBalanceRemoteService
    {
        #region Ctor

        public LitecoinBalanceRestService(
                IRestService restService,

                ITokenService tokenService,
                IBuildConfiguration buildConfiguration,
                ISettingsProvider settingsProvider
            ) : base(restService, tokenService, buildConfiguration, settingsProvider)
        {
        }

        #endregion

        #region ILitecpoinBalanceRestService impl

        /// <summary>
        /// The token is read before the URL is built; both are passed together to the REST client
        /// in one call.
        /// </summary>
        public async Task<ApiShared.DTO.Money> GetBalance(CancellationToken ct = default)
        {
            var authToken = GetAuthToken();
            var urlBalance = Utils.MakeUrl("v1/account", "balance");

            var balanceEntity = await _restService.GetRequestAsync<ApiShared.DTO.AccountBalance>(urlBalance, ct, authToken);

            // Returns null when the response has no money list or no LTC entry, so callers must
            // handle a missing balance; if there are several LTC entries, only the first is
            // returned.
            return balanceEntity.Money?.ToList()?.FirstOrDefault(m => m.Code == CurrencyCode.LTC);
        }

        #endregion
    }
}
