/*
 * Obtains access tokens by posting form-style grant strings to the server's /token endpoint,
 * supporting password, pin and Facebook grants. A successful response updates the token and user
 * id held by IAccessTokenProvider, and TokenRefreshed is raised with the new token. Server error
 * codes carried by RemoteSyncException are translated into specific exceptions, so callers can
 * tell a wrong PIN from a locked one.
 */
using FennoVex.ApiShared.DTO;
using FennoVex.Core.AL.Abstraction;
using FennoVex.Core.AL.Abstraction.ReportService;
using FennoVex.Core.SAL.Abstraction.Dto;
using FennoVex.Core.SAL.Abstraction.Exceptions;
using FennoVex.Core.SAL.Abstraction.Rest;
using FennoVex.Core.SAL.Abstraction.Sevices.Authorization;
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace FennoVex.Core.SAL.Implementation.Sevices.Authorization
{
    public class TokenService : ITokenService
    {
        private IRestService _restService;
        private IErrorTracker _hockeyAppEventService;
        private readonly IBuildConfiguration _buildConfiguration;
        private readonly IAccessTokenProvider _accessTokenProvider;

        public TokenService(IRestService restService, IErrorTracker hockeyAppEventService, IBuildConfiguration buildConfiguration, IAccessTokenProvider accessTokenProvider)
        {
            _restService = restService;
            _hockeyAppEventService = hockeyAppEventService;
            _buildConfiguration = buildConfiguration ?? throw new ArgumentNullException(nameof(buildConfiguration));
            _accessTokenProvider = accessTokenProvider ?? throw new ArgumentNullException(nameof(accessTokenProvider));
        }

        /// <summary>
        /// Reads and writes go straight to the access token provider; the private setter means only
        /// this class replaces the token.
        /// </summary>
        public string Token
        {
            get { return _accessTokenProvider.AccessToken; }
            private set { _accessTokenProvider.AccessToken = value; }
        }

        /// <summary>
        /// Raised after each successful grant with the new token; ClearToken does not raise it.
        /// </summary>
        public event EventHandler<string> TokenRefreshed;

        /// <summary>
        /// Joins pairs with &amp;, dropping any pair whose value is null or whitespace and escaping
        /// values but not keys. For example, grant_type=password, username "a b" and an empty
        /// password give "grant_type=password&amp;username=a%20b".
        /// </summary>
        private string CreateUrlParamsString(Dictionary<string, string> dictParams)
        {
            var stringBuilder = new StringBuilder();
            // The flag keeps a leading & out even when earlier pairs were skipped.
            bool first = true;
            foreach (var key in dictParams.Keys)
            {
                var value = dictParams[key];
                if (!string.IsNullOrWhiteSpace(value))
                {
                    if (!first)
                    {
                        stringBuilder.Append("&");
                    }
                    else
                    {
                        first = false;
                    }
                    stringBuilder.Append(key + "=" + Uri.EscapeDataString(value));
                }
            }

            return stringBuilder.ToString();
        }

        public async Task<string> GetToken(string login, string password, CancellationToken ct)
        {
            var urlParamsDict = new Dictionary<string, string>();
            urlParamsDict.Add("grant_type", "password");
            urlParamsDict.Add("username", login);
            urlParamsDict.Add("password", password);

            var urlParamsString = CreateUrlParamsString(urlParamsDict);

            // If RetrieveToken throws, Token keeps its old value and no event is raised.
            Token = (await RetrieveToken(urlParamsString)).Token;

            TokenRefreshed?.Invoke(this, Token);

            return Token;
        }

        public async Task<string> GetToken(string pin, string dkey, string deviceId, CancellationToken ct)
        {
            // The user id comes from the previous token response; when it is null or blank, the
            // userid pair is left out of the request.
            var userId = _accessTokenProvider.UserId;

            var urlParamsDict = new Dictionary<string, string>();
            urlParamsDict.Add("grant_type", "pin");
            urlParamsDict.Add("pin", pin);
            urlParamsDict.Add("dkey", dkey);
            urlParamsDict.Add("deviceId", deviceId);
            urlParamsDict.Add("userid", userId);

            var urlParamsString = CreateUrlParamsString(urlParamsDict);

            Token = (await RetrieveToken(urlParamsString)).Token;

            TokenRefreshed?.Invoke(this, Token);

            return Token;
        }

        public async Task<TokenResponse> GetTokenFacebook(string facebookToken, string deviceId, CancellationToken ct)
        {
            var urlParamsDict = new Dictionary<string, string>();
            urlParamsDict.Add("grant_type", "Facebook");
            urlParamsDict.Add("token", facebookToken);
            urlParamsDict.Add("deviceId", deviceId);

            var urlParamsString = CreateUrlParamsString(urlParamsDict);

            // Unlike the other grants, this one returns the whole response rather than just the
            // token string.
            var token = await RetrieveToken(urlParamsString);

            Token = token.Token;

            TokenRefreshed?.Invoke(this, Token);

            return token;
        }

        private async Task<TokenResponse> RetrieveToken(string stringParams)
        {
            try
            {
                var token = await _restService.PostRequestAsync<TokenResponse>(
                    _buildConfiguration.RootUrl + "/token", stringParams, default);

                // Storing the user id on every success is what lets a later pin grant send it.
                _accessTokenProvider.UserId = token.UserId;

                return token;
            }
            catch (RemoteSyncException ex)
            {
                // Only errors carrying a parsed error body are translated; the rest are thrown
                // again unchanged.
                if (ex.Error != null)
                {
                    switch (ex.Error.Error)
                    {
                        case "invalid_grant":
                            throw new BadRequestException(ex.Message);
                        case "invalid_pin":
                            throw new PinInvalidException(ex.Message);
                        case "unregisteredDevice":
                            throw new RegisteredOnAnotherDeviceException(ex.Message);
                        case "pinLocked":
                            throw new PinExceedsMaximumException(ex.Message);
                        default:
                            // Unknown error codes rethrow the original exception.
                            throw;
                    }
                }

                throw ex;
            }
        }

        public void ClearToken()
        {
            // Sets an empty string rather than null, raises no event and leaves the stored user id
            // in place.
            Token = string.Empty;
        }

    }
}
