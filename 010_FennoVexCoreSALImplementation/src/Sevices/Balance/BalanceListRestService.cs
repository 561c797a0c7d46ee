/*
 * Fetches the signed-in account's balances from the v1/account balance endpoint and returns all
 * the Money entries the server sent back. The REST client and the auth token come from the
 * BaseRemoteService base class.
 */
using FennoVex.ApiShared;
using FennoVex.ApiShared.DTO;
using FennoVex.Core.SAL.Abstraction.Rest;
using FennoVex.Core.SAL.Abstraction.Sevices;
using FennoVex.Core.SAL.Abstraction.Sevices.Authorization;
using FennoVex.Core.SAL.Implementation.Sevices.Reserve;
using FennoVex.Core.AL.Abstraction;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace FennoVex.Core.SAL.Implementation.Sevices.Balance
{
    public class BalanceListRestService : BaseRemoteService, IBalanceListRemoteService
    {
        public BalanceListRestService(IRestService restService, ITokenService tokenService, 
            IBuildConfiguration buildConfiguration, ISettingsProvider settingsProvider)
            : base(restService, tokenService, buildConfiguration, settingsProvider)
        {
        }

        /// <summary>
        /// Returns the AccountBalance response's Money collection as it is, with no filtering by
        /// currency, so callers choose the entries they need.
        /// </summary>
        public async Task<IEnumerable<Money>> GetBalanceListAsync(CancellationToken ct)
        {
            var authToken = GetAuthToken();

            var url = Utils.MakeUrl("v1/account", "balance");
            var balance = await _restService.GetRequestAsync<AccountBalance>(url, default(CancellationToken), authToken);

            return balance.Money;
        }
    }
}
