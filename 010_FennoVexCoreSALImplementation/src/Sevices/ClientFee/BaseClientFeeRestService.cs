/*
 * Fetches client fee tokens over REST for purchases (inbound) and transfers (outbound) in a given
 * currency. Both public methods build a v1/status URL with the currency and the type as query
 * parameters. They share one GET helper that attaches the current token, and the per-currency
 * services delegate their calls here.
 */
using FennoVex.ApiShared;
using FennoVex.ApiShared.DTO;
using FennoVex.Core.SAL.Abstraction.Rest;
using FennoVex.Core.SAL.Abstraction.Sevices.Authorization;
using FennoVex.Core.AL.Abstraction;
using System;
using System.Threading.Tasks;

namespace FennoVex.Core.SAL.Implementation.Sevices.ClientFee
{
    public class BaseClientFeeRestService : IBaseClientFeeRestService
    {
        private IRestService _restService;

        private ITokenService _tokenService;

        public BaseClientFeeRestService(IRestService restService, ITokenService tokenService)
        {
            _restService = restService ?? throw new ArgumentNullException(nameof(restService));

            _tokenService = tokenService ?? throw new ArgumentNullException(nameof(tokenService));
        }

        /// <summary>
        /// Reads the token at call time, so each request carries whatever token the token service
        /// holds at that moment. No cancellation token is passed; the default is used.
        /// </summary>
        private Task<ClientFeeToken> GetRequestAsync(string url)
        {
            return _restService.GetRequestAsync<ClientFeeToken>(url, default, _tokenService.Token);
        }

        public Task<ClientFeeToken> GetInboundFeeToken(PurchaseTypes type, CurrencyCode _currencyCode)
        {
            var url = $"{Utils.MakeUrl("v1/status", "purchase", "clientfee")}?currency={_currencyCode}&PurchaseType={type}";
            return GetRequestAsync(url);
        }

        public Task<ClientFeeToken> GetOutboundFeeToken(TransferTypes type, CurrencyCode _currencyCode)
        {
            var url = $"{Utils.MakeUrl("v1/status", "transfer", "clientfee")}?currency={_currencyCode}&transferType={type}";
            return GetRequestAsync(url);
        }
    }
}
