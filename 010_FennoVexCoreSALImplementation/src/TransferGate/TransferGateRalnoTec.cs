/*
 * Posts transfer and status requests without an auth token to URLs that the caller supplies, and
 * returns the typed replies as they arrive. Neither method calls the inherited ThrowOnError, so
 * nothing here turns a failed reply into an exception.
 */
using System.Threading;
using System.Threading.Tasks;
using FennoVex.Core.AL.Abstraction;
using FennoVex.Core.SAL.Abstraction.Dto;
using FennoVex.Core.SAL.Abstraction.Dto.Transfer.RalnoTec;
using FennoVex.Core.SAL.Abstraction.Rest;
using FennoVex.Core.SAL.Abstraction.Sevices.Authorization;
using FennoVex.Core.SAL.Abstraction.TransferGate;

namespace FennoVex.Core.Transfers.TransferGate
{
    /// <summary>
    /// Talks to RalnoTec on the URLs of the invoice; its replies carry their errors in a list,
    /// which the transfer service reads.
    /// </summary>
    public class TransferGateRalnoTec : TransferGate, ITransferGateRalnoTec
    {
        public TransferGateRalnoTec(IRestService restService, ITokenService tokenService, IBuildConfiguration buildConfiguration, ISettingsProvider settingsProvider)
            : base(restService, tokenService, buildConfiguration, settingsProvider)
        {
        }

        public Task<PerformTransferResponseRalnoTecDto> PerformTransferAsync(string url, PerformTransferRalnoTecDto performTransferDto)
        {
            // The REST task is returned without being awaited. default in the token slot makes the
            // transfer request impossible to cancel.
            return _restService.PostRequestAsync<PerformTransferResponseRalnoTecDto>(url, performTransferDto, default);
        }

        public Task<TransferStatusResponseRalnoTecDto> GetTransferStatusAsync(string url, TransferStatusRalnoTecDto dto, CancellationToken cancellationToken)
        {
            // Of the two methods, only the status request passes on the caller's cancellation
            // token.
            return _restService.PostRequestAsync<TransferStatusResponseRalnoTecDto>(url, dto, cancellationToken);
        }
    }
}
