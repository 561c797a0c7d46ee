using System;

namespace FennoVex.Core.AL.Abstraction
{
    /// <summary>
    /// A platform timer that raises Tick every interval after an initial delay.
    /// </summary>
    public interface INativeTimer
    {
        event EventHandler<NativeTimerTickArgs> Tick;

        void Start(TimeSpan interval, int delayMls);

        void Stop();

        bool IsWorking { get; }
    }
}
