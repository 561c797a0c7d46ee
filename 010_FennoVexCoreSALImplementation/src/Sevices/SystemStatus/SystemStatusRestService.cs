/*
 * Reads system-level values from the remote API: the maximum wait time for a currency and a map of
 * named availability flags. Each method gets the auth token from the base class and issues a GET
 * through the shared REST service. Neither method passes a cancellation token.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using FennoVex.ApiShared;
using FennoVex.Core.AL.Abstraction;
using FennoVex.Core.SAL.Abstraction.Rest;
using FennoVex.Core.SAL.Abstraction.Sevices;
using FennoVex.Core.SAL.Abstraction.Sevices.Authorization;
using FennoVex.Core.SAL.Implementation.Sevices.Reserve;

namespace FennoVex.Core.SAL.Implementation.Sevices.SystemStatus
{
    public class SystemStatusRestService : BaseRemoteService,  ISystemStatusRemoteService
    {
        public SystemStatusRestService(IRestService restService, ITokenService tokenService, IBuildConfiguration buildConfiguration, ISettingsProvider settingsProvider) 
            :base(restService, tokenService, buildConfiguration, settingsProvider) {}

        public Task<System.TimeSpan> GetMaximumWaitTime(CurrencyCode currencyCode)
        {
            var authToken = GetAuthToken();

            // The currency code is written here in its default string form, not cast to an integer
            // as in the rates queries.
            var query = $"{Utils.MakeUrl("v1/system", "settings")}/{"maximumWaitTime"}?code={currencyCode}";
            // The task is returned without being awaited, so request errors surface only when the
            // caller awaits it.
            return _restService.GetRequestAsync<System.TimeSpan>(query, default(CancellationToken), authToken);
        }

        public async Task<Dictionary<string,bool>> IsServerAvaliable()
        {
            // If MakeUrl returns null, the request is sent with an empty URL instead of null.
            var url = Utils.MakeUrl("v1/status", "SystemStatus")??"";
            var authToken = GetAuthToken();
            return await _restService.GetRequestAsync<Dictionary<string,bool>>(url, default(CancellationToken), authToken);
        }
    }
}
