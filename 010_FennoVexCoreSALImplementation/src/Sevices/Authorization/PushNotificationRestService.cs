/*
 * Registers and unregisters this device for push messages by posting to the user
 * messaging-registration endpoint. The device is identified by platform and device id taken from
 * ISystemService. Both calls send no body and go through the REST service inherited from
 * BaseRemoteService.
 */
using FennoVex.Core.AL.Abstraction;
using FennoVex.Core.SAL.Abstraction.Rest;
using FennoVex.Core.SAL.Abstraction.Sevices.Authorization;
using FennoVex.Core.SAL.Implementation.Sevices.Reserve;
using System;
using System.Threading.Tasks;

namespace FennoVex.Core.SAL.Implementation.Sevices.Authorization
{
    public class PushNotificationRestService : BaseRemoteService, IPushNotificationService
    {
        private readonly ISystemService _systemService;

        public PushNotificationRestService(ISystemService systemService, ITokenService tokenService, IRestService restService,
            IBuildConfiguration buildConfiguration, ISettingsProvider settingsProvider) : 
            base(restService, tokenService, buildConfiguration, settingsProvider)
        {
            _systemService = systemService ?? throw new ArgumentNullException(nameof(systemService));
        }

        public async Task RemoveTokenAsync()
        {
            // Removal targets the same endpoint as registration but omits registrationId; the
            // platform enum is sent as its integer value.
            var url = string.Format("{0}?platform={1}&deviceId={2}", Utils.MakeUrl("v1/user", "messagingregistration"),
                                        (int)_systemService.Platform, _systemService.GetDeviceId());

            // The response is not inspected, so a failure only surfaces if the REST call itself
            // throws.
            await _restService.PostRequestAsync(url, null, default);
        }

        public async Task SendTokenAsync(string token)
        {
            // The push token is placed into the query string as given, ahead of platform and
            // device id.
            var url = string.Format("{0}?registrationId={1}&platform={2}&deviceId={3}",
            Utils.MakeUrl("v1/user", "messagingregistration"), token, (int)_systemService.Platform, _systemService.GetDeviceId());

            await _restService.PostRequestAsync(url, null, default);
        }
    }
}
