/*
 * Creates a PNE status checker bound to a status URL, a status query body and the gate that runs
 * the queries.
 */
using FennoVex.Core.SAL.Abstraction.Dto;
using FennoVex.Core.SAL.Abstraction.TransferGate;

namespace FennoVex.Core.SAL.Abstraction.Services.TransferStatusChecker
{
    public interface ITransferStatusCheckerPNEFactory
    {
        ITransferStatusPNEChecker Create(string url, TransferStatusDto dto, ITransferGatePNE gate);
    }
}
