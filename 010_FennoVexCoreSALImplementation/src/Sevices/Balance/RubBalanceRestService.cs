/*
 * Looks up the account's rouble holding from the same account balance endpoint that the Litecoin
 * service uses, filtering for a different currency. GetBalance takes the token and REST client
 * from the base class, sends an authorized GET and picks one money entry from the response.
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
    public class RubBalanceRestService : BaseRemoteService, IRubBalanceRestService, IBalanceRemoteService
    {
        #region Ctor

        public RubBalanceRestService(
                IRestService restService,
                ITokenService tokenService,
                IBuildConfiguration buildConfiguration,
                ISettingsProvider settingsProvider
            ) : base(restService, tokenService,  buildConfiguration, settingsProvider)
        {
        }

        #endregion

        #region IRubBalanceRestService impl

        public async Task<ApiShared.DTO.Money> GetBalance(CancellationToken ct = default)
        {
            var authToken = GetAuthToken();
            var urlBalance = Utils.MakeUrl("v1/account", "balance");

            var balanceEntity = await _restService.GetRequestAsync<ApiShared.DTO.AccountBalance>(urlBalance, ct, authToken);

            // Yields null rather than a zero amount when the money list is missing or has no RUB
            // entry; if there are several RUB entries, the first one is returned.
            return balanceEntity.Money?.ToList()?.FirstOrDefault(m => m.Code == CurrencyCode.RUB);
        }
        #endregion
    }
}
