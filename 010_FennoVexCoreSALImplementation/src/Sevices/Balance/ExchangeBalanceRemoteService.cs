/*
 * Reads the account's EXC balance as a single decimal. The base class supplies the REST client and
 * token lookup. RetrieveBalanceAsync gets the token, builds the exchange balance URL and sends an
 * authorized GET that returns a list of money entries, then reduces that list to the sum of the
 * EXC entry.
 */
using FennoVex.ApiShared;
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Collections.Generic;
using System.Threading;

using FennoVex.Core.SAL.Implementation.Sevices.Reserve;

using FennoVex.Core.SAL.Abstraction.Rest;
using FennoVex.ApiShared.DTO;
using FennoVex.Core.SAL.Abstraction.Sevices;
using FennoVex.Core.SAL.Abstraction.Sevices.Authorization;

using FennoVex.Core.AL.Abstraction;

namespace FennoVex.Core.SAL.Implementation.Sevices.Balance
{
    public class ExchangeBalanceRemoteService : BaseRemoteService, IExchangeBalanceRemoteService
    {
        #region Ctor

        public ExchangeBalanceRemoteService(
                IRestService restService,
                ITokenService tokenService,
                IBuildConfiguration buildConfiguration,
                ISettingsProvider settingsProvider
            ) : base(restService, tokenService, buildConfiguration, settingsProvider)
        {
        }

        #endregion

        #region IExchangeBalanceRemoteService implementation

        public async Task<decimal> RetrieveBalanceAsync(CancellationToken ct)
        {
            string authToken  = GetAuthToken();
            // A null result from MakeUrl becomes an empty string, so the request is always given a
            // non-null URL.
            string urlBalance = Utils.MakeUrl("v1/account", "exchange/balance") ?? "";

            IEnumerable<Money> ebaleances = await _restService.GetRequestAsync<IEnumerable<Money>>(urlBalance, ct, authToken);

            Money balance = ebaleances.Count() > 0 ? ebaleances.FirstOrDefault(m => m.Code == CurrencyCode.EXC) : null;

            // An empty list, or one without an EXC entry, gives zero rather than null; for
            // example, entries RUB 10 and EXC 2.5 return 2.5.
            return balance?.Sum ?? 0.0m;
        }

        #endregion
    }
}
