/*
 * Wraps the referral endpoints under "v1/user": validating a code, fetching the user's own code
 * and emailing it to an address. Every request sends the current token from _tokenService and uses
 * default(CancellationToken), so none of them can be cancelled. Validation and sending are POSTs
 * with no body that return no value.
 */
using FennoVex.Core.AL.Abstraction;
using FennoVex.Core.SAL.Abstraction.Rest;
using FennoVex.Core.SAL.Abstraction.Sevices;
using FennoVex.Core.SAL.Abstraction.Sevices.Authorization;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace FennoVex.Core.SAL.Implementation.Sevices
{
    public class ReferralRemoteService : IReferralRemoteService
    {
        private IRestService _restService;
        private ITokenService _tokenService;

        public ReferralRemoteService(IRestService restService, ITokenService tokenService)
        {
            _restService = restService ?? throw new ArgumentNullException(nameof(restService));
            _tokenService = tokenService ?? throw new ArgumentNullException(nameof(tokenService));
        }

        public async Task CheckCodeAsync(string code)
        {
            // Empty strings are rejected too, with the same ArgumentNullException as null.
            if (string.IsNullOrEmpty(code))
            {
                throw new ArgumentNullException(nameof(code));
            }

            // Example: code AB12 appends "?code=AB12" to the MakeUrl result.
            string requestUrl = (Utils.MakeUrl("v1/user", "referralCodeValidity")) + "?" + $"code={code}";

            await _restService.PostRequestAsync(requestUrl, null, default(CancellationToken), _tokenService.Token);
        }

        public async Task<string> GetReferralCodeAsync()
        {
            string requestUrl = Utils.MakeUrl("v1/user", "myReferralCode") ?? "";

            string referralCode = await _restService.GetRequestAsync<string>(requestUrl, default(CancellationToken), _tokenService.Token);

            // Every double-quote character is stripped from the returned text, so "\"AB12\""
            // becomes AB12.
            return referralCode.Replace("\"", "");
        }

        /// <summary>
        /// Sends the referral code to the given address; the address is URL encoded in the query string.
        /// </summary>
        public async Task SendInvitationAsync(string email)
        {
            if (string.IsNullOrEmpty(email))
            {
                throw new ArgumentNullException(nameof(email));
            }

            string requestUrl = (Utils.MakeUrl("v1/user", "sendReferralCode")) + "?" + $"email={Uri.EscapeDataString(email)}";

            await _restService.PostRequestAsync(requestUrl, null, default(CancellationToken), _tokenService.Token);
        }
    }
}
