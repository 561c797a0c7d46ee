/*
 * Adds a strongly typed view model and shared UI setup on top of BaseFragment. When the view is
 * created, it tints the optional initProgress and nextProgress spinners, then binds the fragment's
 * Title to the view model's Title. InitializeActionBar later shows that title in the support
 * action bar with an up arrow. The view model saves its state when the fragment stops and releases
 * its resources when the fragment is destroyed.
 */
using Acr.UserDialogs;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Support.V4.Content;
using Android.Support.V7.App;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Views.InputMethods;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Droid.Shared.Attributes;
using FennoVex.Core.MvvmCore;
using System.Linq.Expressions;
using Android.Widget;
using MvvmCross.Droid.Support.V4;
using Android.Graphics.Drawables;

namespace FennoVex.Droid.Fragments
{
    public abstract class BaseFragment<TViewModel> : BaseFragment
        where TViewModel : BaseViewModel
    {
        private string _title;

        public new TViewModel ViewModel
        {
            // This casts the base property's value, so a view model of another type throws
            // InvalidCastException.
            get { return (TViewModel)base.ViewModel; }
            set { base.ViewModel = value; }
        }

        /// <summary>
        /// This hides the base Title with its own field. The binding and InitializeActionBar read
        /// this property, not BaseFragment.Title.
        /// </summary>
        public new string Title
        {
            get { return _title; }
            set { _title = value; }
        }

        public void HideSoftKeyboard()
        {
            var inputMethodManager = (InputMethodManager)Activity.GetSystemService(Context.InputMethodService);

            var currentFocus = Activity.CurrentFocus;

            // The window token comes from the focused view, so nothing is hidden when no view has
            // focus.
            if (currentFocus != null)
            {
                inputMethodManager?.HideSoftInputFromWindow(currentFocus.WindowToken, HideSoftInputFlags.None);
            }
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            return base.OnCreateView(inflater, container, savedInstanceState);
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            var initProgress = view.FindViewById<ProgressBar>(Resource.Id.initProgress);

            // Layouts without this id skip the tint.
            if (initProgress != null)
            {
                // SrcIn keeps the spinner's shape and replaces its colour with colorBgFile.
                initProgress.IndeterminateDrawable.SetColorFilter(new Color(ContextCompat.GetColor(Activity, Resource.Color.colorBgFile)), PorterDuff.Mode.SrcIn);

                if ((int)Build.VERSION.SdkInt < (int)BuildVersionCodes.Lollipop)
                {
                    initProgress.IndeterminateDrawable.Mutate();
                }
            }

            var nextProgress = View.FindViewById<ProgressBar>(Resource.Id.nextProgress);

            if (nextProgress != null)
            {
                nextProgress.IndeterminateDrawable.SetColorFilter(new Color(ContextCompat.GetColor(Activity, Resource.Color.colorSafeText)), PorterDuff.Mode.SrcIn);

                if ((int)Build.VERSION.SdkInt < (int)BuildVersionCodes.Lollipop)
                {
                    nextProgress.IndeterminateDrawable.Mutate();
                }
            }

            // base.OnViewCreated has already run BaseFragment's own hook. This call runs the new
            // virtual method declared here, so its binding step happens after the spinners are
            // tinted.
            OnInitializeControls();
        }

        protected virtual void OnInitializeControls()
        {
            var set = this.CreateBindingSet<BaseFragment<TViewModel>, TViewModel>();
            set.Bind<BaseFragment<TViewModel>>(this)
                .For(v => v.Title).To(vm => vm.Title);

            // Nothing is bound until Apply runs.
            set.Apply();
        }

        protected virtual void InitializeActionBar(AppCompatActivity parentActivity, Android.Support.V7.Widget.Toolbar toolbar, Drawable arrow)
        {
            parentActivity.SetSupportActionBar(toolbar);

            var actionBar = parentActivity.SupportActionBar;

            actionBar.SetDisplayShowHomeEnabled(true);
            actionBar.SetDisplayHomeAsUpEnabled(true);

            actionBar.SetHomeAsUpIndicator(arrow);

            // A null or empty Title leaves whatever title the action bar already has.
            if (!string.IsNullOrEmpty(Title))
            {
                actionBar.Title = Title;
            }
        }

        public override void OnDestroy()
        {
            base.OnDestroy();

            // base.OnDestroy has already called ReleaseResources on the same view model, so it
            // runs twice for each destroy.
            ViewModel.ReleaseResources();
        }

        public override void OnStop()
        {
            base.OnStop();

            ViewModel.SaveViewModelState();
        }
    }
}
