using System;
using System.Threading;
using FennoVex.Core.BLL.Abstraction.Models;

namespace FennoVex.Core.BLL.Abstraction.Timers
{
    /// <summary>
    /// Timer
    /// </summary>
    public interface ITimer
    {
        /// <summary>
        /// Start
        /// </summary>
        void Start(int interval, int lifeTimeout);

        /// <summary>
        /// Start
        /// </summary>
        void Start(int interval);

        /// <summary>
        /// Stop
        /// </summary>
        void Stop();
        
        /// <summary>
        /// Timer errors come out through this event rather than being thrown to the caller.
        /// </summary>
        event EventHandler<TimerErrorEventArgs> ErrorThrown;
        bool IsWorking { get; }
    }
}
