/*
 * Phone verification client that first asks the user phone endpoint to send a code and then
 * submits the code for checking. Both calls use the current auth token and cannot be cancelled.
 * Neither returns a result, so a rejected code reaches callers only if the rest service throws on
 * it.
 */
using System;
using System.Threading.Tasks;
using FennoVex.Core.AL.Abstraction;
using FennoVex.Core.SAL.Abstraction.Rest;
using FennoVex.Core.SAL.Abstraction.Sevices.Verification;
using FennoVex.Core.SAL.Abstraction.Sevices.Authorization;

namespace FennoVex.Core.SAL.Implementation.Sevices.Verification
{
    public class VerificationRestService: IVerificationRemoteService
    {
        private readonly IRestService _restService;
        private readonly ITokenService _tokenService;

        public VerificationRestService(IRestService restService, ITokenService tokenService)
        {
            _restService = restService ?? throw new ArgumentNullException("restService");
            _tokenService = tokenService ?? throw new ArgumentNullException("tokenService");
        }

        public async Task SendCodeAsync(string phoneNumber)
        {
            CheckParamsOnNull(phoneNumber);
            // request for code
            var query = Utils.MakeUrl("v1/user", "phone") + "/" + phoneNumber + "/getCode";
            // Only completion is awaited here, and the response is discarded.
            await _restService.GetRequestAsync(query, default(System.Threading.CancellationToken), _tokenService.Token);
        }

        public async Task VerifyCodeAsync(string phoneNumber, string code)
        {
            CheckParamsOnNull(phoneNumber);
            CheckParamsOnNull(code);
            // The number and code are joined into the path as given, so phone 123 and code 4567
            // produce .../123/verify/4567.
            var query = Utils.MakeUrl("v1/user", "phone") + "/" + phoneNumber + "/verify/" + code;
            // The response is ignored, and this method completes the same way for any result the
            // rest service returns without throwing.
            await _restService.GetRequestAsync(query, default(System.Threading.CancellationToken), _tokenService.Token);
        }

        private void CheckParamsOnNull(string parameter)
        {
            // Null, empty and whitespace all throw ArgumentNullException with the fixed name
            // "parameter", whichever argument was blank.
            if (string.IsNullOrWhiteSpace(parameter))
            {
                throw new ArgumentNullException("parameter");
            }
        }
    }
}
