using System;
using System.Threading;

namespace FennoVex.Core.MvvmCore.Controls
{
    /// <summary>
    /// Counts down by seconds from the set time; TimeChanged comes every second and
    /// CountDownFinished once at zero. Pause and Stop keep the time left, so Start goes on from it.
    /// </summary>
    public class CountDownTimer
    {
        private readonly object _locker = new object();
        private Timer _timer;
        private int _secondsLeft;

        public Action CountDownFinished { get; set; }

        public event Action TimeChanged;

        public bool IsRunnign { get; private set; }

        /// <summary>
        /// The time left as minutes and seconds, e.g. "04:59".
        /// </summary>
        public string TimeLeftStr => TimeSpan.FromSeconds(_secondsLeft).ToString(@"mm\:ss");

        public void SetTime(int minutes, int seconds)
        {
            _secondsLeft = minutes * 60 + seconds;
        }

        public void Start()
        {
            lock (_locker)
            {
                if (IsRunnign)
                {
                    return;
                }

                IsRunnign = true;
                _timer = new Timer(Tick, null, 1000, 1000);
            }
        }

        public void Pause()
        {
            Stop();
        }

        public void Stop()
        {
            lock (_locker)
            {
                IsRunnign = false;
                _timer?.Dispose();
                _timer = null;
            }
        }

        private void Tick(object state)
        {
            lock (_locker)
            {
                if (!IsRunnign)
                {
                    return;
                }

                _secondsLeft--;
            }

            TimeChanged?.Invoke();

            if (_secondsLeft <= 0)
            {
                Stop();
                CountDownFinished?.Invoke();
            }
        }
    }
}
