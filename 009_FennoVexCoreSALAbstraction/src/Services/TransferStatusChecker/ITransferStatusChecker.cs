/*
 * Timer-based status checker that can also be told to Continue.
 */
using FennoVex.Core.BLL.Abstraction.Timers;

namespace FennoVex.Core.SAL.Abstraction.Services.TransferStatusChecker
{
    public interface ITransferStatusChecker: ITimer
    {
        void Continue();
    }
}
