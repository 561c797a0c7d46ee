/*
 * Reads the account balance from the v1/account balance endpoint and keeps only the Bitcoin entry,
 * so callers get one Money value or null instead of the whole list.
 */
using FennoVex.ApiShared;
using FennoVex.ApiShared.DTO;
using FennoVex.Core.SAL.Abstraction.Rest;
using FennoVex.Core.SAL.Abstraction.Sevices;
using FennoVex.Core.SAL.Abstraction.Sevices.Authorization;
using FennoVex.Core.SAL.Implementation.Sevices.Reserve;
using FennoVex.Core.AL.Abstraction;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace FennoVex.Core.SAL.Implementation.Sevices.Balance
{
    public class BitcoinBalanceRestService : BaseRemoteService, IBitcoinBalanceRestService
    {
        public BitcoinBalanceRestService(IRestService restService, ITokenService tokenService,
            IBuildConfiguration buildConfiguration, ISettingsProvider settingsProvider)
            : base(restService, tokenService, buildConfiguration, settingsProvider)
        {
        }

        /// <summary>
        /// Returns null in two cases: the response has no Money collection, or none of its entries
        /// has the Bitcoin code. If several entries match, the first one in server order is
        /// returned.
        /// </summary>
        public async Task<Money> GetBalance(CancellationToken ct = default)
        {
            var authToken = GetAuthToken();

            var url = Utils.MakeUrl("v1/account", "balance");
            // The caller's ct is passed to the request.
            var balance = await _restService.GetRequestAsync<AccountBalance>(url, ct, authToken);

            return balance.Money?.ToList().FirstOrDefault(m => m.Code == CurrencyCode.Bitcoin);
        }
    }
}
