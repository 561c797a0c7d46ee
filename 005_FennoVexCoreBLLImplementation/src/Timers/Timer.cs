using System;
using System.Threading;
using System.Threading.Tasks;
using FennoVex.Core.BLL.Abstraction.Models;
using FennoVex.Core.BLL.Abstraction.Timers;
using FennoVex.Core.MvvmCore.Timers;

namespace FennoVex.Core.BLL.Implementation.Timers
{
    /// <summary>
    /// Runs the iteration function every interval until stopped or, when a lifetime is given,
    /// until the lifetime has passed. Errors of an iteration, and the end of the lifetime, come
    /// out through ErrorThrown; the timer goes on after an iteration error.
    /// </summary>
    public class Timer : ITimer
    {
        private readonly Func<CancellationToken, Task> _iterationFunc;
        private readonly object _locker = new object();
        private CancellationTokenSource _cancellationTokenSource;

        public Timer(Func<CancellationToken, Task> iterationFunc)
        {
            _iterationFunc = iterationFunc ?? throw new ArgumentNullException(nameof(iterationFunc));
        }

        public event EventHandler<TimerErrorEventArgs> ErrorThrown;

        public bool IsWorking { get; private set; }

        public void Start(int interval)
        {
            Start(interval, Timeout.Infinite);
        }

        /// <summary>
        /// The first iteration runs at the start, the next ones an interval apart; a lifetime of
        /// Timeout.Infinite never ends.
        /// </summary>
        public void Start(int interval, int lifeTimeout)
        {
            CancellationToken ct;
            lock (_locker)
            {
                if (IsWorking)
                {
                    throw new TimerAlreadyStartedException();
                }

                _cancellationTokenSource = new CancellationTokenSource();
                ct = _cancellationTokenSource.Token;
                IsWorking = true;
            }

            var endsOn = lifeTimeout == Timeout.Infinite ? DateTime.MaxValue : DateTime.UtcNow.AddMilliseconds(lifeTimeout);
            Task.Run(() => RunAsync(interval, endsOn, ct));
        }

        public void Stop()
        {
            lock (_locker)
            {
                _cancellationTokenSource?.Cancel();
                _cancellationTokenSource = null;
                IsWorking = false;
            }
        }

        private async Task RunAsync(int interval, DateTime endsOn, CancellationToken ct)
        {
            while (!ct.IsCancellationRequested)
            {
                if (DateTime.UtcNow >= endsOn)
                {
                    Stop();
                    ErrorThrown?.Invoke(this, new TimerErrorEventArgs(new TimerLifeTimeoutException()));
                    return;
                }

                try
                {
                    await _iterationFunc(ct);
                }
                catch (OperationCanceledException) when (ct.IsCancellationRequested)
                {
                    return;
                }
                catch (Exception e)
                {
                    ErrorThrown?.Invoke(this, new TimerErrorEventArgs(e));
                }

                try
                {
                    await Task.Delay(interval, ct);
                }
                catch (TaskCanceledException)
                {
                    return;
                }
            }
        }
    }
}
