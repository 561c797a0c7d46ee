/*
 * Factory contract that builds an ITimer from an async function taking a CancellationToken.
 */
using System.Threading;
using System.Threading.Tasks;

namespace FennoVex.Core.BLL.Abstraction.Timers
{
    /// <summary>
    /// Timer fabric
    /// </summary>
    public interface ITimerFactory
    {
        ITimer CreateTimer(
            System.Func<CancellationToken, Task> iterationFunc);
    }
}
