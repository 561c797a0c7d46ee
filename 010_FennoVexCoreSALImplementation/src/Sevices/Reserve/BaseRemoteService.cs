/*
 * Holds the REST client, token source, build configuration and settings that remote services
 * share. The constructor rejects null for each, so derived classes can use the fields without
 * checks. It also offers a token getter that refuses blank tokens and a localized text source that
 * derived services use for exception messages.
 */
using FennoVex.Core.SAL.Abstraction.Rest;
using FennoVex.Core.SAL.Abstraction.Sevices.Authorization;
using FennoVex.Core.AL.Abstraction;
using System;
using static MvvmCross.Localization.MvxLanguageBinder;
using MvvmCross.Localization;
using FennoVex.Core.SAL.Abstraction.Exceptions;

namespace FennoVex.Core.SAL.Implementation.Sevices.Reserve
{
    public abstract class BaseRemoteService
    {
        /// <summary>
        /// Read-only and set only in the constructor, so derived classes can rely on it being
        /// non-null.
        /// </summary>
        protected readonly IRestService _restService;

        protected readonly ITokenService _tokenService;

        protected readonly IBuildConfiguration _buildConfiguration;

        protected readonly ISettingsProvider _settingsProvider;

        public BaseRemoteService(IRestService restService, ITokenService tokenService, IBuildConfiguration buildConfiguration, ISettingsProvider settingsProvider)
        {
            _restService = restService ?? throw new ArgumentNullException(nameof(restService));

            _tokenService = tokenService ?? throw new ArgumentNullException(nameof(tokenService));

            _buildConfiguration = buildConfiguration ?? throw new ArgumentNullException(nameof(buildConfiguration));

            _settingsProvider = settingsProvider ?? throw new ArgumentNullException(nameof(settingsProvider));
        }

        /// <summary>
        /// Throws EmptyAuthTokenException for a null, empty or whitespace token, so any returned
        /// value has at least one visible character.
        /// </summary>
        protected string GetAuthToken()
        {
            var authToken = _tokenService.Token;
            if (string.IsNullOrWhiteSpace(authToken))
            {
                throw new EmptyAuthTokenException();
            }

            return authToken;
        }

        /// <summary>
        /// Each access builds a new binder over the "FennoVex"/"Global" text namespace; nothing is
        /// cached.
        /// </summary>
        protected IMvxLanguageBinder TextSource => new MvxLanguageBinder("FennoVex", "Global");
    }
}
