/*
 * Loads the allowed phone codes from the v1/status allowedPhoneCodes endpoint and returns them
 * deserialized as a list of CountryDto.
 */
using FennoVex.Core.SAL.Abstraction;
using FennoVex.Core.SAL.Abstraction.Dto;
using FennoVex.Core.SAL.Abstraction.Rest;
using FennoVex.Core.SAL.Abstraction.Sevices.Authorization;
using FennoVex.Core.SAL.Abstraction.Sevices.Country;
using FennoVex.Core.SAL.Implementation.Sevices.Reserve;
using System.Threading.Tasks;
using System.Collections.Generic;
using System.Threading;
using FennoVex.Core.AL.Abstraction;

namespace FennoVex.Core.SAL.Implementation.Sevices.Country
{
    public class CountryRemoteService : BaseRemoteService, ICountryRemoteService
    {
        public CountryRemoteService(
            IRestService restService,
            ITokenService tokenService,
            IBuildConfiguration buildConfiguration,
            ISettingsProvider settingsProvider) : base(restService, tokenService, buildConfiguration, settingsProvider)
        {
        }

        /// <summary>
        /// Sends _tokenService.Token directly instead of calling GetAuthToken, and passes ct
        /// through so the request can be cancelled.
        /// </summary>
        public async Task<List<CountryDto>> RetrieveAvailableCountriesAsync(CancellationToken ct)
        {
            // If MakeUrl returns null, an empty string is used as the URL, so the REST client
            // never receives null.
            var url = Utils.MakeUrl("v1/status", "allowedPhoneCodes") ?? "";
            return await _restService.GetRequestAsync<List<CountryDto>>(url, ct, _tokenService.Token);
        }
    }
}
