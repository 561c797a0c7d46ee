// Stands in for Mono.Android's application model: Android.App, Android.Content(.PM, .Res),
// Android.OS, Android.Net, Android.Util, Android.Provider, Android.Telephony,
// Android.Service.Notification and Android.Resource. Plain, except Resources.System's locale,
// which is the current .NET culture (SystemService reads it).
using System;
using System.Collections.Generic;
using System.IO;

namespace Android
{
    public sealed class Resource
    {
        public sealed class Id
        {
            public const int Home = 16908332;
        }
    }
}

namespace Android.Content
{
    public partial class Context : Java.Lang.Object
    {
        public const string ActivityService = "activity";
        public const string ClipboardService = "clipboard";
        public const string InputMethodService = "input_method";
        public const string NotificationService = "notification";
        public const string VibratorService = "vibrator";

        protected Context() { }
        protected Context(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) { }

        /// <summary>The context itself, so code that goes through it reaches the same object.</summary>
        public virtual Context ApplicationContext => this;
        public virtual string PackageName => default;
        /// <summary>
        /// Every context here gets the one shared Resources.System object. In Android, a context's
        /// Resources holds the app's own resources, and Resources.System has only the framework's.
        /// </summary>
        public virtual Android.Content.Res.Resources Resources => Android.Content.Res.Resources.System;
        public virtual Android.Content.Res.AssetManager Assets => default;
        public virtual Android.Content.PM.PackageManager PackageManager => default;
        /// <summary>
        /// This stub always returns null, for every service name. Android returns the service
        /// object for a known name, such as ActivityService or ClipboardService.
        /// </summary>
        public virtual Java.Lang.Object GetSystemService(string name) => default;
        public virtual void StartActivity(Intent intent) { }
    }

    [Flags]
    public enum ActivityFlags
    {
        ClearTask = 32768,
        NewTask = 268435456,
    }

    public class Intent : Java.Lang.Object
    {
        public const string ActionGetContent = "android.intent.action.GET_CONTENT";
        public const string ActionMain = "android.intent.action.MAIN";
        public const string ActionSend = "android.intent.action.SEND";
        public const string ActionView = "android.intent.action.VIEW";
        public const string CategoryHome = "android.intent.category.HOME";
        public const string CategoryOpenable = "android.intent.category.OPENABLE";
        public const string ExtraSubject = "android.intent.extra.SUBJECT";
        public const string ExtraText = "android.intent.extra.TEXT";

        public Intent(string action) { }
        public Intent(string action, Android.Net.Uri uri) { }

        public Android.Net.Uri Data => default;
        public Android.OS.Bundle Extras => default;
        public static Intent CreateChooser(Intent target, string title) => default;
        public Intent AddCategory(string category) => this;
        public Intent SetFlags(ActivityFlags flags) => this;
        public Intent AddFlags(ActivityFlags flags) => this;
        public Intent SetType(string type) => this;
        public Intent PutExtra(string name, string value) => this;
    }

    public class ActivityNotFoundException : Java.Lang.RuntimeException { }

    public class ClipData : Java.Lang.Object
    {
        public static ClipData NewPlainText(string label, string text) => default;
    }

    public class ClipboardManager : Java.Lang.Object
    {
        public ClipData PrimaryClip { get; set; }
    }

    public class DialogClickEventArgs : EventArgs
    {
        public int Which => default;
    }
}

namespace Android.Content.PM
{
    [Flags]
    public enum ConfigChanges
    {
        Orientation = 128,
        ScreenSize = 1024,
    }

    public enum ScreenOrientation
    {
        Portrait = 1,
    }

    public class PackageInfo : Java.Lang.Object
    {
        public int VersionCode { get; set; }
    }

    public abstract class PackageManager : Java.Lang.Object
    {
        public virtual PackageInfo GetPackageInfo(string packageName, int flags) => default;
    }
}

namespace Android.Content.Res
{
    public class AssetManager : Java.Lang.Object
    {
        public Stream Open(string fileName) => default;
    }

    public class ColorStateList : Java.Lang.Object { }

    public class Configuration : Java.Lang.Object
    {
        /// <summary>The current .NET culture as a Java locale.</summary>
        public Java.Util.Locale Locale => Java.Util.Locale.Default;
    }

    public class Resources : Java.Lang.Object
    {
        private static readonly Resources _system = new Resources();

        /// <summary>The system resources; their configuration carries the current locale.</summary>
        public static Resources System => _system;
        public Configuration Configuration => new Configuration();
        /// <summary>
        /// This stub returns null. Android returns the display's metrics.
        /// </summary>
        public Android.Util.DisplayMetrics DisplayMetrics => default;
        public Android.Graphics.Color GetColor(int id) => default;
    }
}

namespace Android.App
{
    public class ActionBar : Java.Lang.Object
    {
        public string Title { get; set; }
    }

    public class Activity : Android.Content.Context
    {
        public Activity() { }
        protected Activity(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) { }

        public ActionBar ActionBar => default;
        public Android.Content.Intent Intent { get; set; }
        public Android.Views.Window Window => default;
        public Android.Views.View CurrentFocus => default;
        public string Title { get; set; }
        public T FindViewById<T>(int id) where T : Android.Views.View => default;
        public virtual void SetContentView(int layoutResID) { }
        /// <summary>
        /// The action never runs in this stub. Android runs it on the UI thread, either at once or
        /// posted there.
        /// </summary>
        public void RunOnUiThread(Action action) { }
        protected virtual void OnCreate(Android.OS.Bundle savedInstanceState) { }
        protected virtual void OnStart() { }
        protected virtual void OnResume() { }
        protected virtual void OnPause() { }
        protected virtual void OnStop() { }
        protected virtual void OnDestroy() { }
        protected virtual void OnRestoreInstanceState(Android.OS.Bundle savedInstanceState) { }
        protected virtual void OnActivityResult(int requestCode, Result resultCode, Android.Content.Intent data) { }
        public virtual void OnBackPressed() { }
        public virtual bool OnOptionsItemSelected(Android.Views.IMenuItem item) => default;
    }

    public class Application : Android.Content.Context
    {
        private static Android.Content.Context _context;

        /// <summary>The first application object created becomes the process's context.</summary>
        public Application()
        {
            _context ??= this;
        }

        protected Application(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer)
        {
            _context ??= this;
        }

        /// <summary>
        /// If no application has been created, this stub creates a new one. In Xamarin, the runtime
        /// supplies the process's application context.
        /// </summary>
        public static Android.Content.Context Context => _context ??= new Application();

        public virtual void OnCreate() { }
        /// <summary>
        /// This stub ignores the callback, so its methods are never called. Android calls them as
        /// activities move through their lifecycle.
        /// </summary>
        public void RegisterActivityLifecycleCallbacks(IActivityLifecycleCallbacks callback) { }

        public interface IActivityLifecycleCallbacks : Android.Runtime.IJavaObject
        {
            void OnActivityCreated(Activity activity, Android.OS.Bundle savedInstanceState);
            void OnActivityDestroyed(Activity activity);
            void OnActivityPaused(Activity activity);
            void OnActivityResumed(Activity activity);
            void OnActivitySaveInstanceState(Activity activity, Android.OS.Bundle outState);
            void OnActivityStarted(Activity activity);
            void OnActivityStopped(Activity activity);
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public bool AlwaysRetainTaskState { get; set; }
        public Android.Content.PM.ConfigChanges ConfigurationChanges { get; set; }
        public string Label { get; set; }
        public bool MainLauncher { get; set; }
        public bool NoHistory { get; set; }
        public Android.Content.PM.ScreenOrientation ScreenOrientation { get; set; }
        public string Theme { get; set; }
        public Android.Views.SoftInput WindowSoftInputMode { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ApplicationAttribute : Attribute { }

    public class ActivityManager : Java.Lang.Object
    {
        public IList<RunningAppProcessInfo> RunningAppProcesses => default;

        public class RunningAppProcessInfo : Java.Lang.Object
        {
            public Importance Importance { get; set; }
            public string ProcessName { get; set; }
        }
    }

    public enum Importance
    {
        Foreground = 100,
    }

    public enum Result
    {
        Canceled = 0,
        Ok = -1,
    }

    public class NotificationManager : Java.Lang.Object { }
}

namespace Android.OS
{
    public static class Build
    {
        public static class VERSION
        {
            /// <summary>
            /// This stub always returns 0, which is below every listed version code. As a result,
            /// every check such as SdkInt &gt;= Lollipop is false here. Android returns the
            /// device's API level.
            /// </summary>
            public static BuildVersionCodes SdkInt => default;
        }
    }

    public enum BuildVersionCodes
    {
        JellyBeanMr1 = 17,
        Lollipop = 21,
        N = 24,
    }

    public interface IBinder : Android.Runtime.IJavaObject { }

    public class Bundle : Java.Lang.Object
    {
        public string GetString(string key) => default;
    }

    public class Looper : Java.Lang.Object
    {
        public static Looper MainLooper => default;

        public static Looper MyLooper() => default;
    }

    public class Handler : Java.Lang.Object
    {
        public Handler(Looper looper) { }

        /// <summary>
        /// The action never runs in this stub and the result is false. Android queues the action on
        /// the looper and returns true when it is queued.
        /// </summary>
        public bool Post(Action action) => default;
    }

    public abstract class Vibrator : Java.Lang.Object
    {
        public virtual void Vibrate(long milliseconds) { }
    }
}

namespace Android.Net
{
    public abstract class Uri : Java.Lang.Object
    {
        /// <summary>
        /// This stub returns null for any text. Android returns a parsed Uri.
        /// </summary>
        public static Uri Parse(string uriString) => default;
    }
}

namespace Android.Util
{
    public interface IAttributeSet : Android.Runtime.IJavaObject { }

    [Flags]
    public enum Base64Flags
    {
        Default = 0,
    }

    public class Base64 : Java.Lang.Object
    {
        /// <summary>
        /// Both methods return null here, whatever the input. Android decodes or encodes the Base64
        /// data.
        /// </summary>
        public static byte[] Decode(string str, Base64Flags flags) => default;
        public static string EncodeToString(byte[] input, Base64Flags flags) => default;
    }

    public enum ComplexUnitType
    {
        Px = 0,
        Dip = 1,
        Sp = 2,
    }

    public class DisplayMetrics : Java.Lang.Object
    {
        public int WidthPixels { get; set; }
    }

    public sealed class Log : Java.Lang.Object
    {
        public static int Debug(string tag, string msg) => default;
        public static int Debug(string tag, string format, params object[] args) => default;
    }

    public class TypedValue : Java.Lang.Object
    {
        /// <summary>
        /// This stub always returns 0. Android converts the value to pixels; for Dip, that is value
        /// times the display density. Under this stub, TextSizeFixer works with a minimum, maximum
        /// and step of 0.
        /// </summary>
        public static float ApplyDimension(ComplexUnitType unit, float value, DisplayMetrics metrics) => default;
    }
}

namespace Android.Provider
{
    /// <summary>011 imports the namespace only.</summary>
    public sealed class Settings : Java.Lang.Object { }
}

namespace Android.Telephony
{
    /// <summary>011 imports the namespace only.</summary>
    public class TelephonyManager : Java.Lang.Object { }
}

namespace Android.Service.Notification
{
    public class StatusBarNotification : Java.Lang.Object { }
}
