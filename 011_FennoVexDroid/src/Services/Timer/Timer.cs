/*
 * Runs a repeating callback on a Java.Util.Timer and raises Tick with a cancellation token each
 * period. Start replaces any running timer and token source under a lock, and Stop cancels both.
 * The token lets handlers of a tick already in progress see that the timer was stopped.
 */
using FennoVex.Core.AL.Abstraction;
using System;
using System.Threading;

namespace FennoVex.Droid.Services.Timer
{
    public class Timer : INativeTimer
    {
        private readonly object _timerLocker = new object();
        private Java.Util.Timer _timer;
        private CancellationTokenSource _cancellationTokenTimerSource;
        private void InvalidateTimer()
        {
            _timer?.Cancel();
            _cancellationTokenTimerSource?.Cancel();
        }

        public event EventHandler<NativeTimerTickArgs> Tick;

        class TimerExecutor : Java.Util.TimerTask
        {
            private CancellationToken _cancellationToken;
            private event EventHandler<NativeTimerTickArgs> _tick;
            /// <summary>
            /// Receives the Tick delegate as it was when Start ran, so handlers added to Tick later
            /// are not called until Start runs again.
            /// </summary>
            public TimerExecutor(EventHandler<NativeTimerTickArgs> eventTick, CancellationToken cancellationToken)
            {
                _tick = eventTick;
                _cancellationToken = cancellationToken;
            }

            public override void Run()
            {
                // Skips ticks the Java timer still dispatches after the token was cancelled.
                if (_cancellationToken.IsCancellationRequested)
                    return;

                _tick?.Invoke(this, new NativeTimerTickArgs(_cancellationToken));
            }
        }

        public void Start(TimeSpan interval, int delayMls)
        {
            lock (_timerLocker)
            {
                IsWorking = true;
                // Cancels the previous timer and token first, so a restart does not leave the old
                // timer ticking.
                InvalidateTimer();
                _cancellationTokenTimerSource = new CancellationTokenSource();
                _timer = new Java.Util.Timer();
                // The period is the interval in whole milliseconds.
                _timer?.Schedule(new TimerExecutor(Tick, _cancellationTokenTimerSource.Token), delayMls, (long)interval.TotalMilliseconds);
            }
        }

        public void Stop()
        {
            lock (_timerLocker)
            {
                IsWorking = false;
                InvalidateTimer();
                _cancellationTokenTimerSource = null;
            }
        }


        public bool IsWorking { get; private set; }
    }
}
