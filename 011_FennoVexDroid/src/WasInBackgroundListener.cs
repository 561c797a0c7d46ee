/*
 * Application-wide activity lifecycle listener that measures how long a secure screen was in the
 * background. On pause it stores the activity's type name and the current UTC time in milliseconds
 * in preferences. On resume, if the same activity type comes back and implements ISecureActivity,
 * it passes the elapsed milliseconds to OnReturnFromBackground. It also exposes
 * IsInRightStateToShowFragment, which is false from a pause until the next resume.
 */
using System;

using Android.App;
using Android.OS;
using Android.Util;

namespace FennoVex.Droid
{
    public class WasInBackgroundListener : Java.Lang.Object, Application.IActivityLifecycleCallbacks
    {
        public static WasInBackgroundListener Instance { get; private set; }

        /// <summary>
        /// Receives the elapsed milliseconds between the last pause and this resume; when it is
        /// null, nothing is notified.
        /// </summary>
        public Action<long> OnReturnFromBackground;

        private CustomApplication _app;
        private AppPreferences _prefs;

        /// <summary>
        /// Only the first call registers callbacks and sets Instance; later calls on any object
        /// return that first instance and leave the calling object unregistered.
        /// </summary>
        public WasInBackgroundListener Init()
        {
            if (Instance == null)
            {
                _app = CustomApplication.Instance;
                _app.RegisterActivityLifecycleCallbacks(this);
                _prefs = new AppPreferences(_app.ApplicationContext);

                Instance = this;
                IsInRightStateToShowFragment = true;
            }

            return Instance;
        }

        public bool IsInRightStateToShowFragment { get; private set; }

        private static readonly DateTime UnixEpoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        public void OnActivityPaused(Activity activity)
        {
            this._prefs.PutString("pausedActivity", activity.GetType().ToString());
            this._prefs.PutLong("pausedOn", GetCurrentUnixTimestampMillis());
            // Committed at once, so the next resume reads these values back from the preferences.
            this._prefs.Commit();

            this.IsInRightStateToShowFragment = false;
        }

        public void OnActivityResumed(Activity activity)
        {
            this.IsInRightStateToShowFragment = true;

            var pausedActivity = this._prefs.GetString("pausedActivity", null);
            var currentActivity = activity.GetType().ToString();

            // Compares full type names, so a different instance of the same activity class also
            // matches.
            if (currentActivity == pausedActivity && activity is ISecureActivity)
            {
                // Zero is the default when no pause was recorded, and then no callback is raised;
                // paused at 1000 and resumed at 31000 gives a delta of 30000.
                var pausedOn = this._prefs.GetLong("pausedOn", 0);
                if (pausedOn != 0)
                {
                    long current = GetCurrentUnixTimestampMillis();
                    var delta = current - pausedOn;

                    Log.Debug("Toast", "PausedOn: {0} || Now: {1} || Delta: {2}", pausedOn, current, delta);
                    OnReturnFromBackground?.Invoke(delta);
                }
            }
        }

        /// <summary>
        /// Local time is converted to UTC before subtracting the 1970 UTC epoch, so the result does
        /// not depend on the time zone.
        /// </summary>
        private static long GetCurrentUnixTimestampMillis()
        {
            var now = DateTime.Now;
            var nowUtc = now.ToUniversalTime();

            return (long)(nowUtc - UnixEpoch).TotalMilliseconds;
        }

        #region IActivityLifecycleCallbacks implementation

        public void OnActivityCreated(Activity activity, Bundle savedInstanceState)
        {
        }

        public void OnActivityDestroyed(Activity activity)
        {
        }

        public void OnActivitySaveInstanceState(Activity activity, Bundle outState)
        {
        }

        public void OnActivityStarted(Activity activity)
        {
        }

        public void OnActivityStopped(Activity activity)
        {
        }

        #endregion
    }
}
