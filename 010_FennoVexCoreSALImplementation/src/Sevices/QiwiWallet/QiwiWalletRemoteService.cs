/*
 * Manages the user's external payout addresses on the server through the shared REST service. One
 * call posts a new address, one lists all of them, and one deletes the Qiwi-type entry. Every
 * request carries the token service's current token and the caller's cancellation token.
 */
using System.Threading;
using System.Threading.Tasks;
using System.Timers;
using FennoVex.ApiShared;
using FennoVex.ApiShared.DTO;
using FennoVex.Core.SAL.Abstraction.Dto;
using FennoVex.Core.SAL.Abstraction.Rest;
using FennoVex.Core.SAL.Abstraction.Sevices.Authorization;
using FennoVex.Core.SAL.Abstraction.Sevices.QiwiWallet;
using FennoVex.Core.SAL.Implementation.Sevices.Reserve;
using FennoVex.Core.AL.Abstraction;

namespace FennoVex.Core.SAL.Implementation.Sevices.QiwiWallet
{
    public class QiwiWalletRemoteService : BaseRemoteService, IQiwiWalletRemoteService
    {
        public QiwiWalletRemoteService(IRestService restService,
            ITokenService tokenService,
			IBuildConfiguration buildConfiguration,
			ISettingsProvider settingsProvider) : base(restService, tokenService, buildConfiguration, settingsProvider)
        {
        }

        public async Task DeleteExternalAdress(CancellationToken ct)
        {
            // The query string names the Qiwi address type as the entry the DELETE request
            // targets.
            var url = $"{Utils.MakeUrl("v1/user", "externalAddress")}?type={ExternalAddressType.Qiwi}";
            await _restService.DeleteRequestAsync(url, ct, _tokenService.Token);
        }

        public async Task ExternalAddresses(ExternalAddress address, CancellationToken ct)
        {
            var url = Utils.MakeUrl("v1/user", "externalAddress");
            // The response is typed as object and not returned, so callers only learn whether the
            // request completed.
            await _restService.PostRequestAsync<object>(url, address, ct, _tokenService.Token);
        }

        public async Task<ExternalAddressInfo[]> GetExternalAddresses(CancellationToken ct)
        {
            var url = Utils.MakeUrl("v1/user", "externalAddresses");
            // Returns the deserialized array as the REST service produces it, with no filtering by
            // address type.
            return await _restService.GetRequestAsync<ExternalAddressInfo[]>(url, ct, _tokenService.Token);
        }
    }
}
