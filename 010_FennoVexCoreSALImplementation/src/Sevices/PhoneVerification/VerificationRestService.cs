/*
 * Phone verification client for the user phone endpoints. RequestCodeAsync asks the server to
 * issue a code, SendVerificationCodeAsync submits it, and RetrieveSettingsAsync fetches the
 * verification settings. Each call passes the caller's cancellation token and the current auth
 * token, and the phone number and code are rejected first when blank.
 */
using System;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using FennoVex.Core.AL.Abstraction;
using FennoVex.Core.SAL.Abstraction.Sevices.VerificationPhone;
using FennoVex.Core.SAL.Abstraction.Dto;
using FennoVex.Core.SAL.Abstraction.Rest;
using FennoVex.Core.SAL.Abstraction.Sevices.Authorization;

namespace FennoVex.Core.SAL.Implementation.Sevices.PhoneVerification
{
    public class VerificationRestService : IVerificationRemoteService
    {
        private readonly IRestService _restService;
        private readonly ITokenService _tokenService;

        public VerificationRestService(IRestService restService, ITokenService tokenService)
        {
            _restService = restService ?? throw new ArgumentNullException("restService");
            _tokenService = tokenService ?? throw new ArgumentNullException("tokenService");
        }

        public async Task RequestCodeAsync(string phoneNumber, CancellationToken ct)
        {
            CheckParamsOnNull(phoneNumber);
            // request for code
            var query = Utils.MakeUrl("v1/user", "phone") + "/" + phoneNumber + "/getCode";
            // Only completion is awaited here, and the response is discarded.
            await _restService.GetRequestAsync(query, ct, _tokenService.Token);
        }

        public async Task<bool> SendVerificationCodeAsync(string phoneNumber, string code, CancellationToken ct)
        {
            CheckParamsOnNull(phoneNumber);
            CheckParamsOnNull(code);
            // The number and code are joined into the path as given, so phone 123 and code 4567
            // produce .../123/verify/4567.
            var query = Utils.MakeUrl("v1/user", "phone") + "/" + phoneNumber + "/verify/" + code;
            var restResult = await _restService.GetRequestAsync(query, ct, _tokenService.Token);
            // Only a 200 OK status in the result counts as verified; any other status, even
            // another 2xx, yields false.
            return restResult.StatusCode == HttpStatusCode.OK;
        }

        private void CheckParamsOnNull(string parameter)
        {
            // Null, empty and whitespace all throw ArgumentNullException with the fixed name
            // "parameter", not the caller's argument name.
            if (string.IsNullOrWhiteSpace(parameter))
            {
                throw new ArgumentNullException("parameter");
            }
        }

        public async Task<PhoneNumberVerificationSettingsDto> RetrieveSettingsAsync(CancellationToken ct)
        {
            var query = Utils.MakeUrl("v1/user", "phone") + "/verify/settings";
            return await _restService.GetRequestAsync<PhoneNumberVerificationSettingsDto>(query, ct, _tokenService.Token);
        }
    }
}
