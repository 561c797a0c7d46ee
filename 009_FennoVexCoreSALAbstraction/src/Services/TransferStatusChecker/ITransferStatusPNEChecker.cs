/*
 * PNE status checker whose TransferStatusChanged event delivers status responses wrapped in
 * TransferStatusChangedEventArgs.
 */
using System;
using FennoVex.Core.SAL.Abstraction.Dto;
using FennoVex.Core.BLL.Abstraction.Timers;

namespace FennoVex.Core.SAL.Abstraction.Services.TransferStatusChecker
{
    public interface ITransferStatusPNEChecker:ITransferStatusChecker, ITimer
    {
        event EventHandler<TransferStatusChangedEventArgs> TransferStatusChanged;
    }
}
