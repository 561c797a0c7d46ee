/*
 * Obtains and holds an access token by login and password, by pin plus dkey and device id, or from
 * a Facebook token. Token exposes the current value and ClearToken drops it. TokenRefreshed passes
 * a string to its handlers.
 */
using FennoVex.Core.SAL.Abstraction.Dto;

using System;
using System.Threading;
using System.Threading.Tasks;

namespace FennoVex.Core.SAL.Abstraction.Sevices.Authorization
{
    public interface ITokenService
    {
        string Token { get; }

        Task<string> GetToken(string login, string password, CancellationToken token);
        Task<string> GetToken(string pin, string dkey, string deviceId, CancellationToken token);
        Task<TokenResponse> GetTokenFacebook(string facebookToken, string deviceId, CancellationToken token);
        void ClearToken();
        event EventHandler<string> TokenRefreshed;
    }
}
