/*
 * Fetches an account code for one currency from the remote API. It builds a query URL from the
 * currency, sends an authenticated GET through the REST service inherited from the base class, and
 * returns only the Code field of the response.
 */
using System.Threading;
using System.Threading.Tasks;
using FennoVex.ApiShared;
using FennoVex.ApiShared.DTO;
using FennoVex.Core.AL.Abstraction;
using FennoVex.Core.BLL.Abstraction.Models;
using FennoVex.Core.SAL.Abstraction.Rest;
using FennoVex.Core.SAL.Abstraction.Sevices;
using FennoVex.Core.SAL.Abstraction.Sevices.Authorization;
using FennoVex.Core.SAL.Implementation.Sevices.Reserve;

namespace FennoVex.Core.SAL.Implementation.Sevices
{
    public class PaymentTerminalRemoteService : BaseRemoteService,  IPaymentTerminalRemoteService
    {
        public PaymentTerminalRemoteService(IRestService restService,ITokenService tokenService, IBuildConfiguration buildConfiguration, ISettingsProvider settingsProvider) 
            : base(restService, tokenService, buildConfiguration, settingsProvider)
        {
        }
        private string GetUrlString(Currency currency)
        {
            // The currency is appended to the query in its default string form through
            // interpolation.
            return $"{Utils.MakeUrl("v1/account", "code")}?currency={currency}";
        }

        public async Task<string> GetPersonalCodeAsync(Currency currency, CancellationToken ct)
        {
            var authToken = GetAuthToken();
            var url = GetUrlString(currency);
            // The caller's cancellation token is passed on, so cancelling the caller also cancels
            // the request.
            var result = await _restService.GetRequestAsync<AccountCodeModel>(url, ct, authToken);
            return result.Code;
        }
    }
}
