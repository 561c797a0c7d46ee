/*
 * CreateTimer returns a new BLL Timer on every call, wrapping the given cancellable async
 * iteration function. It returns it as ITimer, and no instance is shared between calls.
 */
using FennoVex.Core.BLL.Abstraction.Timers;
using FennoVex.Core.BLL.Implementation.Timers;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace FennoVex.Core.MvvmCore.Timers
{
    public class TimerFactory : ITimerFactory
    {
        public ITimer CreateTimer(Func<CancellationToken, Task> iterationFunc)
        {
            return new FennoVex.Core.BLL.Implementation.Timers.Timer(iterationFunc);
        }
    }
}
