/*
 * PNE gate that adds two calls to initiation. It performs the transfer at a URL and queries its
 * status with a Session-based body, a query that can be cancelled by token.
 */
using System.Threading;
using System.Threading.Tasks;
using FennoVex.Core.SAL.Abstraction.Dto;

namespace FennoVex.Core.SAL.Abstraction.TransferGate
{
    public interface ITransferGatePNE : ITransferGate
    {
        Task<PerformTransferResponseDto> PerformTransferAsync(string url, PerformTransferPneDto performTransferDto);
        Task<TransferStatusResponseDto> GetTransferStatusAsync(string url, TransferStatusDto transferStatusDto, CancellationToken cancellationToken);
    }
}
