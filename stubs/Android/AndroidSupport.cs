// Stands in for the Android support libraries (Xamarin.Android.Support.*): V4 fragments, content
// and drawer, V7 app compat and widgets, design's TextInputLayout and MultiDex. Plain.
using System;
using Android.Content;
using Android.Content.Res;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;

namespace Android.Support.V4.App
{
    public class Fragment : Java.Lang.Object
    {
        public Fragment() { }
        protected Fragment(IntPtr javaReference, JniHandleOwnership transfer) { }

        public FragmentActivity Activity => default;
        public Context Context => default;
        public FragmentManager FragmentManager => default;
        public Android.Content.Res.Resources Resources => default;
        public string Tag => default;
        public View View => default;
        /// <summary>
        /// This stub returns null. Android creates an instance of the named fragment class.
        /// </summary>
        public static Fragment Instantiate(Context context, string fname, Bundle args) => default;
        public void StartActivityForResult(Intent intent, int requestCode) { }
        public virtual View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState) => default;
        public virtual void OnViewCreated(View view, Bundle savedInstanceState) { }
        public virtual void OnStart() { }
        public virtual void OnResume() { }
        public virtual void OnPause() { }
        public virtual void OnStop() { }
        public virtual void OnDestroyView() { }
        public virtual void OnDestroy() { }
        public virtual void OnActivityResult(int requestCode, int resultCode, Intent data) { }
    }

    public class DialogFragment : Fragment
    {
        public DialogFragment() { }
        protected DialogFragment(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public virtual void Dismiss() { }
        public virtual void Show(FragmentManager manager, string tag) { }
    }

    public class FragmentActivity : Android.App.Activity
    {
        public FragmentActivity() { }
        protected FragmentActivity(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public virtual FragmentManager SupportFragmentManager => default;
    }

    public abstract class FragmentManager : Java.Lang.Object
    {
        public virtual int BackStackEntryCount => default;
        /// <summary>
        /// This stub returns null, so any chained Add, Replace or Commit call throws a
        /// NullReferenceException. Android returns a new transaction.
        /// </summary>
        public virtual FragmentTransaction BeginTransaction() => default;
        public virtual Fragment FindFragmentById(int id) => default;
        public virtual Fragment FindFragmentByTag(string tag) => default;
        public virtual IBackStackEntry GetBackStackEntryAt(int index) => default;
        public virtual void PopBackStack() { }
        public virtual bool PopBackStackImmediate() => default;
        public virtual bool PopBackStackImmediate(string name, int flags) => default;

        public interface IBackStackEntry : IJavaObject
        {
            string Name { get; }
        }
    }

    public abstract class FragmentTransaction : Java.Lang.Object
    {
        public virtual FragmentTransaction Add(Fragment fragment, string tag) => this;
        public virtual FragmentTransaction Add(int containerViewId, Fragment fragment, string tag) => this;
        public virtual FragmentTransaction AddToBackStack(string name) => this;
        /// <summary>
        /// Both commit methods return 0 here and apply nothing. Android returns the back stack
        /// entry's id, or a negative number when AddToBackStack was not called.
        /// </summary>
        public virtual int Commit() => default;
        public virtual int CommitAllowingStateLoss() => default;
        public virtual FragmentTransaction Replace(int containerViewId, Fragment fragment, string tag) => this;
    }
}

namespace Android.Support.V4.Content
{
    public class ContextCompat : Java.Lang.Object
    {
        public static int GetColor(Context context, int id) => default;
        public static ColorStateList GetColorStateList(Context context, int id) => default;
        public static Drawable GetDrawable(Context context, int id) => default;
    }
}

namespace Android.Support.V4.Widget
{
    public class DrawerLayout : ViewGroup
    {
        public const int LockModeUnlocked = 0;
        public const int LockModeLockedClosed = 1;

        public DrawerLayout(Context context) : base(context) { }
        public DrawerLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }
        protected DrawerLayout(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public virtual void CloseDrawer(View drawerView) { }
        public virtual void OpenDrawer(View drawerView) { }
        public virtual void SetDrawerLockMode(int lockMode) { }
    }
}

namespace Android.Support.V7.App
{
    public abstract class ActionBar : Java.Lang.Object
    {
        public virtual string Title { get; set; }
        public virtual void SetDisplayHomeAsUpEnabled(bool showHomeAsUp) { }
        public virtual void SetDisplayShowHomeEnabled(bool showHome) { }
        public virtual void SetHomeAsUpIndicator(Drawable indicator) { }
    }

    public class AlertDialog : Java.Lang.Object
    {
        public void Show() { }

        public class Builder : Java.Lang.Object
        {
            public Builder(Context context) { }
            public Builder(Context context, int themeResId) { }

            /// <summary>
            /// Create and Show on the builder return null in this stub, and no dialog appears.
            /// Android builds the dialog from the Set calls, and Show also displays it.
            /// </summary>
            public AlertDialog Create() => default;
            public Builder SetCancelable(bool cancelable) => this;
            public Builder SetMessage(string message) => this;
            public Builder SetNegativeButton(string text, EventHandler<DialogClickEventArgs> handler) => this;
            public Builder SetPositiveButton(string text, EventHandler<DialogClickEventArgs> handler) => this;
            public Builder SetTitle(string title) => this;
            public Builder SetItems(string[] items, EventHandler<DialogClickEventArgs> handler) => this;
            public Builder SetView(Android.Views.View view) => this;
            public AlertDialog Show() => default;
        }
    }

    public class AppCompatActivity : Android.Support.V4.App.FragmentActivity
    {
        public AppCompatActivity() { }
        protected AppCompatActivity(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        /// <summary>
        /// This stub returns null, even after SetSupportActionBar. Android returns the action bar
        /// wrapping the toolbar that was set.
        /// </summary>
        public virtual ActionBar SupportActionBar => default;
        public virtual void SetSupportActionBar(Android.Support.V7.Widget.Toolbar toolbar) { }
    }
}

namespace Android.Support.V7.Widget
{
    public class AppCompatTextView : Android.Widget.TextView
    {
        public AppCompatTextView(Context context) : base(context) { }
        public AppCompatTextView(Context context, IAttributeSet attrs) : base(context, attrs) { }
        protected AppCompatTextView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
    }

    public class Toolbar : ViewGroup
    {
        public Toolbar(Context context) : base(context) { }
        public Toolbar(Context context, IAttributeSet attrs) : base(context, attrs) { }
        protected Toolbar(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
    }
}

namespace Android.Support.Design.Widget
{
    public class TextInputLayout : Android.Widget.LinearLayout
    {
        public TextInputLayout(Context context) : base(context) { }
        public TextInputLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public TextInputLayout(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }
        protected TextInputLayout(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public virtual string Error { get; set; }
        public virtual bool ErrorEnabled { get; set; }
    }
}

namespace Android.Support.Multidex
{
    public class MultiDexApplication : Android.App.Application
    {
        public MultiDexApplication() { }
        protected MultiDexApplication(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
    }
}
