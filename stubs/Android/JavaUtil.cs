// Stands in for Mono.Android's Java.Util. Locale, Timer and TimerTask work for real (.NET culture
// and System.Threading.Timer), because the Droid services the console host runs use them.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading;

namespace Java.Util
{
    /// <summary>
    /// A language and country pair; <see cref="Default"/> comes from the current .NET culture.
    /// </summary>
    public class Locale : Java.Lang.Object
    {
        private readonly string _language;
        private readonly string _country;

        private Locale(string language, string country)
        {
            _language = language ?? string.Empty;
            _country = country ?? string.Empty;
        }

        public static Locale Default
        {
            get
            {
                var culture = CultureInfo.CurrentCulture;
                var country = string.Empty;
                if (!string.IsNullOrEmpty(culture.Name) && !culture.IsNeutralCulture)
                {
                    try
                    {
                        country = new RegionInfo(culture.Name).TwoLetterISORegionName;
                    }
                    catch (ArgumentException)
                    {
                    }
                }

                // The invariant culture has the language "iv"; Java's root locale is "en" here.
                var language = culture.Name.Length == 0 ? "en" : culture.TwoLetterISOLanguageName;
                return new Locale(language, country);
            }
        }

        public string Country => _country;

        /// <summary>Java's form: "en_US", or "en" when there is no country.</summary>
        public override string ToString() => _country.Length == 0 ? _language : _language + "_" + _country;
    }

    /// <summary>
    /// Runs <see cref="TimerTask"/>s with fixed delay on .NET timers; one run at a time per task.
    /// </summary>
    public class Timer : Java.Lang.Object
    {
        private readonly object _locker = new object();
        private readonly List<System.Threading.Timer> _timers = new List<System.Threading.Timer>();
        private bool _cancelled;

        public Timer() { }

        /// <summary>
        /// Runs the task after <paramref name="delay"/> ms, then again <paramref name="period"/> ms
        /// after each run started. Like Java, a negative delay, a period of 0 or less, or a
        /// cancelled timer throws.
        /// </summary>
        public void Schedule(TimerTask task, long delay, long period)
        {
            if (task == null)
                throw new ArgumentNullException(nameof(task));
            if (delay < 0)
                throw new Java.Lang.IllegalArgumentException("Negative delay.");
            if (period <= 0)
                throw new Java.Lang.IllegalArgumentException("Non-positive period.");

            lock (_locker)
            {
                if (_cancelled)
                    throw new Java.Lang.IllegalStateException("Timer already cancelled.");

                System.Threading.Timer timer = null;
                timer = new System.Threading.Timer(_ =>
                {
                    var started = Environment.TickCount64;
                    lock (_locker)
                    {
                        if (_cancelled)
                            return;
                    }

                    task.Run();

                    lock (_locker)
                    {
                        if (_cancelled)
                            return;
                        var wait = System.Math.Max(0, period - (Environment.TickCount64 - started));
                        timer.Change(wait, Timeout.Infinite);
                    }
                }, null, Timeout.Infinite, Timeout.Infinite);

                _timers.Add(timer);
                timer.Change(delay, Timeout.Infinite);
            }
        }

        /// <summary>Stops every scheduled task; a run already under way finishes.</summary>
        public void Cancel()
        {
            lock (_locker)
            {
                _cancelled = true;
                foreach (var timer in _timers)
                {
                    timer.Dispose();
                }
                _timers.Clear();
            }
        }
    }

    public abstract class TimerTask : Java.Lang.Object
    {
        public abstract void Run();
    }

    public enum CalendarField
    {
        Year = 1,
    }

    public class Calendar : Java.Lang.Object
    {
        public static Calendar Instance => default;
        public Date Time => default;
        public void Add(CalendarField field, int amount) { }
    }

    public class Date : Java.Lang.Object { }
}
