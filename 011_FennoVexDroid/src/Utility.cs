/*
 * Reports whether this app's process is in the foreground by scanning the activity manager's list
 * of running processes.
 */
using Android.App;

namespace FennoVex.Droid
{
    public static class Utility
    {
        public static bool IsAppInForeground()
        {
            var customApplication = CustomApplication.Instance;
            var activityManager = (ActivityManager) customApplication.GetSystemService(Android.App.Application.ActivityService);
            var runningAppProcesses = activityManager.RunningAppProcesses;

            // Without a process list the foreground state cannot be confirmed, so the result is
            // false.
            if (runningAppProcesses == null)
            {
                return false;
            }

            var packageName = customApplication.PackageName;
            foreach (ActivityManager.RunningAppProcessInfo runningAppProcessInfo in runningAppProcesses)
            {
                // A process counts only with Foreground importance and a name exactly equal to the
                // package name, so processes named with a suffix never match.
                if (runningAppProcessInfo.Importance == Importance.Foreground && runningAppProcessInfo.ProcessName.Equals(packageName))
                {
                    return true;
                }
            }

            return false;
        }
    }
}
