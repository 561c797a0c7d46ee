/*
 * Runs a subclass's status check from one timer made at construction. Start records the interval
 * and lifetime, then starts the timer. Stop halts it, and Continue restarts it from the recorded
 * values. Error events and IsWorking come straight from that timer.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using FennoVex.Core.BLL.Abstraction.Models;
using FennoVex.Core.BLL.Abstraction.Timers;
using FennoVex.Core.SAL.Abstraction.Services.TransferStatusChecker;

namespace FennoVex.Core.SAL.Implementation.Services
{
    /// <summary>
    /// Polls a gateway's transfer status on a timer from the timer factory; Continue starts the
    /// polling again with the interval and lifetime of the last start.
    /// </summary>
    public abstract class TransferStatusChecker : ITransferStatusChecker
    {
        private readonly ITimer _timer;
        private int _interval;
        /// <summary>
        /// Stays Infinite until Start runs; Continue before any Start passes interval 0 and an
        /// infinite lifetime.
        /// </summary>
        private int _lifeTimeout = Timeout.Infinite;

        protected TransferStatusChecker(ITimerFactory timerFactory)
        {
            // The abstract method is bound here, so the timer calls the subclass override. The
            // subclass's own fields are assigned only after this base constructor returns.
            _timer = timerFactory.CreateTimer(CheckStatusAsync);
        }

        protected abstract Task CheckStatusAsync(CancellationToken ct);

        public event EventHandler<TimerErrorEventArgs> ErrorThrown
        {
            // Subscriptions go straight to the timer; the checker keeps no handler list of its
            // own.
            add { _timer.ErrorThrown += value; }
            remove { _timer.ErrorThrown -= value; }
        }

        public bool IsWorking => _timer.IsWorking;

        public void Start(int interval)
        {
            // Shorthand for polling with no lifetime limit.
            Start(interval, Timeout.Infinite);
        }

        public void Start(int interval, int lifeTimeout)
        {
            _interval = interval;
            _lifeTimeout = lifeTimeout;
            _timer.Start(interval, lifeTimeout);
        }

        public void Stop()
        {
            _timer.Stop();
        }

        public void Continue()
        {
            _timer.Start(_interval, _lifeTimeout);
        }
    }
}
