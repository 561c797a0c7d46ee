/*
 * Periodic timer that raises Tick once after a delay and then at a fixed interval, built on
 * System.Timers.Timer plus a delayed task. Each Start cancels the previous run and creates a fresh
 * cancellation token. Both the timer callback and the delayed start capture that token, so
 * callbacks from an older run see it cancelled and do nothing. Elapsed ticks arrive on thread-pool
 * threads. The lock orders Start, Stop and the delayed start against each other.
 */
using FennoVex.Core.AL.Abstraction;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace FennoVex.Core.AL.Implementation
{
    public class MonoFrameworkTimer : INativeTimer
    {
        
        public MonoFrameworkTimer()
        {
        }

        public event EventHandler<NativeTimerTickArgs> Tick;

        private object locker = new object();
        private System.Timers.Timer _timer;
        private CancellationTokenSource _cancellationTokenTimerSource;

        private void InvalidateTimer()
        {
            _timer?.Stop();
            _timer?.Dispose();
            _timer = null;

            _cancellationTokenTimerSource?.Cancel();
        }

        private void DoTick(CancellationToken token)
        {

            if (token.IsCancellationRequested)
            {
                return;
            }

            Tick?.Invoke(this, new NativeTimerTickArgs(token));
        }

        public void Start(TimeSpan interval, int delayMls)
        {
            lock (locker)
            {
                IsWorking = true;

                InvalidateTimer();

                _cancellationTokenTimerSource = new CancellationTokenSource();
                var token = _cancellationTokenTimerSource.Token;

                _timer = new System.Timers.Timer(interval.TotalMilliseconds);
                _timer.Elapsed += (s, e) => { DoTick(token); };

                // The continuation runs even when the delay is cancelled, so the token is checked
                // again. With an interval of 5 s and delayMls of 1000, ticks come at about 1 s, 6
                // s and 11 s.
                Task.Delay(delayMls, token).ContinueWith(task =>
                {
                    lock (locker)
                    {
                        if (token.IsCancellationRequested)
                        {
                            return;
                        }

                        _timer?.Start();
                        DoTick(token);
                    }
                });
            }
        }

        public void Stop()
        {
            lock (locker)
            {
                InvalidateTimer();
                IsWorking = false;
                _cancellationTokenTimerSource = null;
            }
            
        }

        public bool IsWorking
        {
            get; private set;
        }
    }
}
