/*
 * Sends transfer requests through the shared REST service. InitiateTransferAsync posts a card
 * purchase with the user's auth token and passes the reply through ThrowOnError. PurchaseFeedback
 * posts the same purchase object to a feedback route and does not look at the reply. ThrowOnError
 * is protected and static so that derived gateways can check their own replies in the same way.
 */
using System.Threading.Tasks;
using FennoVex.ApiShared;
using FennoVex.ApiShared.DTO;
using FennoVex.Core.AL.Abstraction;
using FennoVex.Core.SAL.Abstraction.Dto;
using FennoVex.Core.SAL.Abstraction.Rest;
using FennoVex.Core.SAL.Abstraction.Sevices.Authorization;
using FennoVex.Core.SAL.Abstraction.TransferGate;
using FennoVex.Core.SAL.Implementation.Exceptions;
using FennoVex.Core.SAL.Implementation.Sevices.Reserve;

namespace FennoVex.Core.Transfers.TransferGate
{
    /// <summary>
    /// Starts a card purchase on the account API and reports the card errors of a failed one. A
    /// reply with an error body ends in TransferErrorResponseException.
    /// </summary>
    public class TransferGate : BaseRemoteService, ITransferGate
    {
        public TransferGate(IRestService restService, ITokenService tokenService, IBuildConfiguration buildConfiguration, ISettingsProvider settingsProvider)
            : base(restService, tokenService, buildConfiguration, settingsProvider)
        {
        }

        public async Task<InitiateTransferResponseDto> InitiateTransferAsync(FundsPurchase cardDeposit)
        {
            // The purchase is started on the Account/Balance route, while feedback on the same
            // purchase goes to Account/Purchase/Feedback.
            var url = Utils.MakeUrl(FxApi1.Account, FxApi1.Balance);
            // default fills the cancellation argument, so the caller cannot cancel this request.
            // The auth token is read each time a request is sent.
            var response = await _restService.PostRequestAsync<InitiateTransferResponseDto>(url, cardDeposit, default, GetAuthToken());
            return ThrowOnError(response);
        }

        public Task PurchaseFeedback(FundsPurchase cardDeposit)
        {
            var url = Utils.MakeUrl(FxApi1.Account, FxApi1.Purchase, FxApi1.Feedback);
            // The reply is typed as object and the task is returned without a check, so an error
            // body sent here does not become an exception.
            return _restService.PostRequestAsync<object>(url, cardDeposit, default, GetAuthToken());
        }

        protected static T ThrowOnError<T>(T response) where T : TransferResponseDto
        {
            // A null response passes this check and is returned as null; only a non-null Error
            // throws.
            if (response?.Error != null)
            {
                throw new TransferErrorResponseException(response.Error);
            }

            return response;
        }
    }
}
