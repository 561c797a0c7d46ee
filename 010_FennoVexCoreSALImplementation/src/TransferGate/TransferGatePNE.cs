/*
 * Posts transfer and status requests to URLs that the caller supplies. Both replies are checked by
 * the inherited ThrowOnError, so a reply with an error body throws. Unlike the base class
 * requests, neither of these sends an auth token.
 */
using System.Threading;
using System.Threading.Tasks;
using FennoVex.Core.AL.Abstraction;
using FennoVex.Core.SAL.Abstraction.Dto;
using FennoVex.Core.SAL.Abstraction.Rest;
using FennoVex.Core.SAL.Abstraction.Sevices.Authorization;
using FennoVex.Core.SAL.Abstraction.TransferGate;

namespace FennoVex.Core.Transfers.TransferGate
{
    /// <summary>
    /// Talks to PaynetEasy on the URLs of the invoice: the transfer itself and its status.
    /// </summary>
    public class TransferGatePNE : TransferGate, ITransferGatePNE
    {
        public TransferGatePNE(IRestService restService, ITokenService tokenService, IBuildConfiguration buildConfiguration, ISettingsProvider settingsProvider)
            : base(restService, tokenService, buildConfiguration, settingsProvider)
        {
        }

        public async Task<PerformTransferResponseDto> PerformTransferAsync(string url, PerformTransferPneDto performTransferDto)
        {
            // No cancellation token is passed, so the transfer request runs until the REST service
            // completes or fails.
            return ThrowOnError(await _restService.PostRequestAsync<PerformTransferResponseDto>(url, performTransferDto, default));
        }

        public async Task<TransferStatusResponseDto> GetTransferStatusAsync(string url, TransferStatusDto transferStatusDto, CancellationToken cancellationToken)
        {
            // The caller's token is passed on, so a status poll can be cancelled. A null reply is
            // returned as null.
            return ThrowOnError(await _restService.PostRequestAsync<TransferStatusResponseDto>(url, transferStatusDto, cancellationToken));
        }
    }
}
