/*
 * Provides a shared base for the app's MvvmCross activities, typed by their view model, plus two
 * small listener classes used by views. OnCreate sets up the dialog helper, installs the
 * store-opening delegate on BaseViewModel, colors the status bar, binds the view model's Title to
 * ToolbarTitle and initializes the Facebook SDK. The lifecycle overrides tint the progress bar,
 * set and clear the secure window flag around pause and resume, and release view model resources
 * on destroy. Saved state is read through the MvvmCross converter and handed to the view model
 * before the base restore runs.
 */
using System;

using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Provider;
using Android.Support.V4.Content;
using Android.Text;
using Android.Text.Method;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;

using FennoVex.Core.MvvmCore;

using MvvmCross.Binding.BindingContext;
using MvvmCross.Droid.Platform;
using MvvmCross.Droid.Support.V7.AppCompat;
using MvvmCross.Platform;
using MvvmCross.Platform.Droid.Platform;
using MvvmCross.Platform.Platform;
using MvvmCross.Platform.WeakSubscription;

using Xamarin.Facebook;

namespace FennoVex.Droid
{
    public abstract class BaseActivity<T> : MvxCachingFragmentCompatActivity<T>
        where T : BaseViewModel
    {
        private string _toolbarTitle;

        /// <summary>
        /// Keeps the title even when no action bar exists yet. The value reaches SupportActionBar
        /// only if one is set at the moment of assignment, so a title assigned before
        /// SetSupportActionBar is not shown until it is assigned again.
        /// </summary>
        public string ToolbarTitle
        {
            get { return _toolbarTitle; }
            set
            {
                _toolbarTitle = value;
                if (SupportActionBar != null)
                    SupportActionBar.Title = _toolbarTitle;
            }
        }

        private void HandleDeliveredNotifications()
        {
            var manager = GetSystemService(NotificationService) as NotificationManager;
        }

        protected override void OnCreate(Bundle bundle)
        {
            // The dialog helper gets a resolver rather than a fixed activity, so each dialog uses
            // whichever activity is topmost when it opens.
            CustomUserDialogs.Init(() => Mvx.Resolve<IMvxAndroidCurrentTopActivity>().Activity);
            base.OnCreate(bundle);
            // Installs a static delegate on BaseViewModel that each activity's OnCreate
            // overwrites, so it always launches from the most recently created activity. It tries
            // the store app link first and falls back to the web page when no app handles that
            // URI.
            BaseViewModel.ToStore = () =>
            {
                try
                {
                    StartActivity(new Intent(Intent.ActionView, Android.Net.Uri.Parse("market://details?id=" + PackageName)));
                }
                catch (ActivityNotFoundException ex)

                {
                    StartActivity(new Intent(Intent.ActionView, Android.Net.Uri.Parse("http://play.google.com/store/apps/details?id=" + PackageName)));
                }
            };

            // Status bar coloring is only done on API 21 and above; older devices skip it.
            if (Build.VERSION.SdkInt >= BuildVersionCodes.Lollipop)
            {
                Window.AddFlags(WindowManagerFlags.DrawsSystemBarBackgrounds);

                Window.SetStatusBarColor(new Color(ContextCompat.GetColor(this, Resource.Color.colorAccent)));
            }

            // If a subclass sets its toolbar after base.OnCreate, this first binding update only
            // stores the title in the field.
            var set = this.CreateBindingSet<BaseActivity<T>, T>();
            set.Bind(this).For(v => v.ToolbarTitle).To(vm => vm.Title);
            set.Apply();

            FacebookSdk.SdkInitialize(ApplicationContext);
        }

        protected override void OnStart()
        {
            base.OnStart();
            // Not every layout has this progress bar, hence the null check.
            var progressBar = FindViewById<ProgressBar>(Resource.Id.progress_bar);

            if (progressBar != null)
            {
                // SrcIn paints the accent color only where the spinner drawable itself is drawn,
                // keeping its shape and alpha.
                progressBar.IndeterminateDrawable.SetColorFilter(new Color(ContextCompat.GetColor(this, Resource.Color.colorAccent)), PorterDuff.Mode.SrcIn);
                if (Build.VERSION.SdkInt < BuildVersionCodes.Lollipop)
                {
                    progressBar.IndeterminateDrawable.Mutate();
                }
            }
        }

        protected override void OnStop()
        {
            base.OnStop();
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            // Runs after base.OnDestroy, so the view model releases its resources once the
            // activity's own teardown is done.
            ViewModel.ReleaseResources();
        }

        protected override void OnResume()
        {
            base.OnResume();
            HandleDeliveredNotifications();

            if (Build.VERSION.SdkInt >= BuildVersionCodes.JellyBeanMr1)
            {
                // Clears the secure flag that OnPause sets, so the window is normal again while in
                // the foreground.
                Window.ClearFlags(WindowManagerFlags.Secure);
            }
        }
        
        public void HideSoftKeyboard()
        {
            // Without a focused view there is no window token to hide the keyboard from, so
            // nothing happens.
            if (CurrentFocus != null)
            {
                var manager = (InputMethodManager)GetSystemService(InputMethodService);
                manager.HideSoftInputFromWindow(CurrentFocus.WindowToken, HideSoftInputFlags.None);
            }
        }

        public void ShowSoftKeyboard(View view)
        {
            var manager = (InputMethodManager)GetSystemService(InputMethodService);
            manager?.ShowSoftInput(view, ShowFlags.Implicit);
        }

        /// <summary>
        /// Sends the app to the background by launching the home screen as a new task; this
        /// activity is not finished.
        /// </summary>
        public void GoToBackground()
        {
            Intent startMain = new Intent(Intent.ActionMain);
            startMain.AddCategory(Intent.CategoryHome);
            startMain.SetFlags(ActivityFlags.NewTask);
            StartActivity(startMain);
        }

        protected override void OnPause()
        {
            base.OnPause();

            if (Build.VERSION.SdkInt >= BuildVersionCodes.JellyBeanMr1)
            {
                // While paused the window is marked secure, which keeps its content out of
                // screenshots and the recent-apps preview; the code only does this on API 17 and
                // above.
                Window.SetFlags(WindowManagerFlags.Secure, WindowManagerFlags.Secure);
            }
        }

        protected override void OnRestoreInstanceState(Bundle savedInstanceState)
        {
            // If the converter cannot be resolved, only a warning is logged and no state reaches
            // the view model; a null bundle is skipped too. The view model reloads before
            // base.OnRestoreInstanceState runs.
            if (!Mvx.TryResolve<IMvxSavedStateConverter>(out var savedStateConverter))
            {
                MvxTrace.Warning("Saved state converter not available - saving state will be hard");
            }
            else if (savedInstanceState != null)
            {
                var state = savedStateConverter.Read(savedInstanceState);
                ViewModel.ReloadState(state);
            }

            base.OnRestoreInstanceState(savedInstanceState);
        }

        private void ToStore()
        {
            try
            {
                StartActivity(new Intent(Intent.ActionView, Android.Net.Uri.Parse("market://details?id=" + PackageName)));
            }
            catch (ActivityNotFoundException ex)
            {
                StartActivity(new Intent(Intent.ActionView, Android.Net.Uri.Parse("http://play.google.com/store/apps/details?id=" + PackageName)));
            }
        }
    }

    /// <summary>
    /// Reveals the password while the bound view is held down and masks it again on release.
    /// </summary>
    internal class PasswordFieldTouchListener : Java.Lang.Object, View.IOnTouchListener
    {
        private EditText _passwordField;
        private Typeface _typeface;
        private int _start;
        private int _end;

        public PasswordFieldTouchListener(EditText passwordField, Typeface typeface)
        {
            _passwordField = passwordField;
            _typeface = typeface;
        }

        public bool OnTouch(View v, MotionEvent e)
        {
            // Selection is captured first because changing InputType can reset the cursor and
            // typeface, so both are restored after the switch.
            _start = _passwordField.SelectionStart;
            _end = _passwordField.SelectionEnd;
            switch (e.Action)
            {
                case MotionEventActions.Down:
                    _passwordField.InputType = InputTypes.TextVariationVisiblePassword;
                    break;
                case MotionEventActions.Up:
                    _passwordField.InputType = InputTypes.TextVariationPassword | InputTypes.ClassText;
                    _passwordField.TransformationMethod = PasswordTransformationMethod.Instance;
                    break;
            }

            _passwordField.SetTypeface(_typeface, TypefaceStyle.Normal);
            _passwordField.SetSelection(_start, _end);

            // Returning true consumes the touch; actions other than down and up leave the input
            // type as it is but still reapply typeface and selection.
            return true;
        }
    }

    /// <summary>
    /// Forwards each focus change to the supplied callback with the new focus state. The callback
    /// must not be null, since Invoke is called without a check.
    /// </summary>
    internal class OnFocusBackgroundChanger : Java.Lang.Object, View.IOnFocusChangeListener
    {
        private Action<bool> _action;

        public OnFocusBackgroundChanger(Action<bool> action)
        {
            _action = action;
        }

        public void OnFocusChange(View v, bool hasFocus)
        {
            _action.Invoke(hasFocus);
        }
    }
}
