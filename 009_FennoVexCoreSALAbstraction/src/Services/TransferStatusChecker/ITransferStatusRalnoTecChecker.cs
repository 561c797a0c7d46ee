/*
 * RalnoTec status checker whose TransferStatusChanged event passes status responses as
 * TransferStatusChangedRalnoTecEventArgs.
 */
using System;
using FennoVex.Core.SAL.Abstraction.Dto;
using FennoVex.Core.BLL.Abstraction.Timers;

namespace FennoVex.Core.SAL.Abstraction.Services.TransferStatusChecker
{
    public interface ITransferStatusRalnoTecChecker:ITransferStatusChecker, ITimer
    {
        event EventHandler<TransferStatusChangedRalnoTecEventArgs> TransferStatusChanged;
    }
}
