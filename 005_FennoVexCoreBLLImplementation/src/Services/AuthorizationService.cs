using System;
using System.Threading.Tasks;
using FennoVex.Core.AL.Abstraction;
using FennoVex.Core.BLL.Abstraction;
using FennoVex.Core.Common;
using FennoVex.Core.SAL.Abstraction.Sevices.Authorization;

namespace FennoVex.Core.BLL.Implementation.Services
{
    /// <summary>
    /// Signs the user in through the token service: with login and password, with the Facebook
    /// token, or with the PIN and the device key that PIN registration stored. Logging out drops
    /// the token and the device key, so the next start asks for a full sign-in.
    /// </summary>
    public class AuthorizationService : IAuthorizationService
    {
        private readonly ITokenService _tokenService;
        private readonly ISecureStorageService _secureStorageService;
        private readonly ISystemService _systemService;

        public AuthorizationService(ITokenService tokenService, ISecureStorageService secureStorageService, ISystemService systemService)
        {
            _tokenService = tokenService ?? throw new ArgumentNullException(nameof(tokenService));
            _secureStorageService = secureStorageService ?? throw new ArgumentNullException(nameof(secureStorageService));
            _systemService = systemService ?? throw new ArgumentNullException(nameof(systemService));
        }

        public bool IsAuthorized => !string.IsNullOrEmpty(_tokenService.Token);

        public Task LoginAuthorize(string login, string password)
        {
            return _tokenService.GetToken(login, password, default);
        }

        public Task PinAuthorize(string pin)
        {
            return _tokenService.GetToken(pin, _secureStorageService.Get(Constants.DeviceKey), _systemService.GetDeviceId(), default);
        }

        public Task FacebookAuthorize(string facebookToken)
        {
            return _tokenService.GetTokenFacebook(facebookToken, _systemService.GetDeviceId(), default);
        }

        public void LogOut()
        {
            _tokenService.ClearToken();
            _secureStorageService.Remove(Constants.DeviceKey);
        }
    }
}
