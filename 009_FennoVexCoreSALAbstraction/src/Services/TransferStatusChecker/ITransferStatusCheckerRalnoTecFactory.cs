/*
 * Creates a RalnoTec status checker from a status URL, a token-carrying status body and the
 * RalnoTec gate.
 */
using FennoVex.Core.SAL.Abstraction.Dto.Transfer.RalnoTec;
using FennoVex.Core.SAL.Abstraction.TransferGate;

namespace FennoVex.Core.SAL.Abstraction.Services.TransferStatusChecker
{
    public interface ITransferStatusCheckerRalnoTecFactory
    {
        ITransferStatusRalnoTecChecker Create(string url, TransferStatusRalnoTecDto dto, ITransferGateRalnoTec gate);
    }
}
