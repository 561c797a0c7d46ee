/*
 * Fetches a boolean KYC status from the KYC server address in settings, through the base class's
 * REST service and auth token.
 */
using System;
using FennoVex.Core.SAL.Abstraction.Sevices;
using FennoVex.Core.SAL.Abstraction.Rest;
using FennoVex.Core.SAL.Abstraction.Sevices.Authorization;
using FennoVex.Core.SAL.Implementation.Sevices.Reserve;
using FennoVex.Core.AL.Abstraction;
using System.Threading;
using System.Threading.Tasks;

namespace FennoVex.Core.SAL.Implementation.Sevices
{
    public class KYCRemoteService : BaseRemoteService, IKYCRemoteService
    {
        public KYCRemoteService(IRestService restService,
            ITokenService tokenService,
            IBuildConfiguration buildConfiguration,
            ISettingsProvider settingsProvider) : base(restService, tokenService, buildConfiguration, settingsProvider)
        {
        }

        public async Task<bool> GetKYCStatusAsync(CancellationToken ct)
        {
            var token = GetAuthToken();
            // With a base address B, the request goes to B/v1/kyc/status. No slash is trimmed, so
            // a trailing slash in B gives a double slash.
            var path = $"{_settingsProvider.ServersAdresses.KYC}/v1/kyc/status";

            // The reply is read as a bool.
            return await _restService.GetRequestAsync<bool>(path, ct, token);
        }
    }
}
