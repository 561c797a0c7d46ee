/*
 * Extends ITransferGate with RalnoTec transfer calls: perform a transfer and query its status,
 * each against a URL the caller supplies. Only the status query accepts a cancellation token.
 */
using System.Threading;
using System.Threading.Tasks;
using FennoVex.Core.SAL.Abstraction.Dto;
using FennoVex.Core.SAL.Abstraction.Dto.Transfer.RalnoTec;

namespace FennoVex.Core.SAL.Abstraction.TransferGate
{
    public interface ITransferGateRalnoTec : ITransferGate
    {
        Task<PerformTransferResponseRalnoTecDto> PerformTransferAsync(string url, PerformTransferRalnoTecDto performTransferDto);
        Task<TransferStatusResponseRalnoTecDto> GetTransferStatusAsync(string url, TransferStatusRalnoTecDto dto, CancellationToken cancellationToken);
    }
}
