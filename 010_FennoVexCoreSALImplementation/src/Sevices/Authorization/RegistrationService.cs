/*
 * Registers a user by PIN, Facebook login or login with password. Each flow posts credentials that
 * carry this device's id to a v1 endpoint, then asks ITokenService for an access token and throws
 * RegistrationException when that token comes back empty. On success the token service has already
 * stored the new token, so callers are signed in once a method returns.
 */
using FennoVex.ApiShared.DTO;
using FennoVex.Core.AL.Abstraction;
using FennoVex.Core.AL.Abstraction.ReportService;
using FennoVex.Core.Common;
using FennoVex.Core.SAL.Abstraction.Dto;
using FennoVex.Core.SAL.Abstraction.Exceptions;
using FennoVex.Core.SAL.Abstraction.Rest;
using FennoVex.Core.SAL.Abstraction.Sevices.Authorization;
using MvvmCross.Plugins.Messenger;
using System.Net.Http;
using System.Threading.Tasks;

namespace FennoVex.Core.SAL.Implementation.Sevices.Authorization
{
    public class RegistrationService : BaseService, IRegistrationService
    {
        private IRestService _restService;
        private ISystemService _systemService;
        private ISecureStorageService _storageService;
        private ITokenService _tokenService;

        public RegistrationService
            (IMvxMessenger mvxMessenger, 
            IRestService restService, 
            ISystemService systemService, 
            ISecureStorageService secureStorageService,
            ITokenService tokenService,
            IBuildConfiguration buildConfiguration) : base(mvxMessenger, buildConfiguration)
        {
            _restService = restService;
            _systemService = systemService;
            _storageService = secureStorageService;
            _tokenService = tokenService;
        }

        public async Task RegisterPin(string pin)
        {
            var deviceId = _systemService.GetDeviceId();

            // The PIN call is authorised with the token currently held, so a session must already
            // exist before a PIN can be registered.
            var key = await _restService.PostRequestAsync<DeviceRegistrationKey>(Utils.MakeUrl("v1/account", "pin"), new PinCredentials() { Pin = pin, DeviceId = deviceId }, default, _tokenService.Token);

            // An empty key aborts before anything is stored.
            if (string.IsNullOrEmpty(key.Key))
                throw new RegistrationException();

            // The key is persisted before the token exchange, so it stays stored even if the
            // following token request fails.
            _storageService.Set(Constants.DeviceKey, key.Key);            

            // This PIN grant also sends the user id that the token service kept from an earlier
            // token response.
            var newToken = await _tokenService.GetToken(pin, key.Key, deviceId, default);

            if (string.IsNullOrEmpty(newToken))
                throw new RegistrationException();
        }

        public async Task<TokenResponse> RegisterFacebook(string facebookToken, bool allowNewUser = false, string referralCode = null)
        {
            var deviceId = _systemService.GetDeviceId();

            var url = Utils.MakeUrl("v1/user", "facebook");

            var credentials = new SocialAccountCredentials { DeviceID = deviceId, Token = facebookToken, AllowNewUser = allowNewUser, ReferralCode = referralCode };
            var key = await _restService.PostRequestAsync<DeviceRegistrationKey>(url, credentials, default);

            // The Facebook token itself, not the registration key, is exchanged for an access
            // token.
            var newToken = await _tokenService.GetTokenFacebook(facebookToken, deviceId, default);

            // The full TokenResponse is returned so callers receive more than the token string.
            if (string.IsNullOrEmpty(newToken.Token))
                throw new RegistrationException();

            return newToken;
        }

        public async Task RegisterAsync(string login, string password, string phoneNumber, string smsVerificationCode, string referralCode = null)
        {
            var url = Utils.MakeUrl("v1/user", "registration");

            var credentials = new Credentials { Login = login, Password = password, PhoneNumber = phoneNumber, SmsVerificationCode = smsVerificationCode, DeviceID = _systemService.GetDeviceId(), ReferralCode = referralCode };

            var response = await _restService.PostRequestAsync(url, credentials, default);

            var content = await response.Content.ReadAsStringAsync();

            // Only Forbidden is mapped to UserAlreadyExistsException; no other status is checked
            // here, so the flow continues straight on to the password token request.
            if (response.StatusCode == System.Net.HttpStatusCode.Forbidden)
            {
                throw new UserAlreadyExistsException();
            }

            // Signs in with the same login and password that were just registered.
            var newToken = await _tokenService.GetToken(login, password, default);

            if (string.IsNullOrEmpty(newToken))
                throw new RegistrationException();
        }
    }
}
