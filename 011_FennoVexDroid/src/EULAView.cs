/*
 * Shows the EULA screen as a portrait activity whose toolbar acts as the action bar and shows the
 * view model's bound Title. Back presses and the toolbar's home button both run the view model's
 * decline command, and stop and destroy events are passed on to the view model.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Support.V7.Widget;
using Android.Views;
using FennoVex.Core.MvvmCore;
using MvvmCross.Binding.BindingContext;
using View = Android.Views.View;

namespace FennoVex.Droid
{
    [Activity(
        ScreenOrientation = ScreenOrientation.Portrait,
        WindowSoftInputMode = SoftInput.AdjustPan,
        ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize,
        Theme = "@style/AppTheme.Dark.NoActionBar")]
    public class EULAView : BaseActivity<EULAViewModel>
    {
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            SetContentView(Resource.Layout.EULAView);
            var toolbar = FindViewById<Toolbar>(Resource.Id.toolbar);

            SetSupportActionBar(toolbar);

            var set = this.CreateBindingSet<EULAView, EULAViewModel>();

            set.Bind(this)
               .For(v => v.ToolbarTitle)
               .To(vm => vm.Title);

            set.Apply();

            // The binding set is applied first, so ToolbarTitle already holds the bound title
            // here; a null or empty title leaves the action bar title unchanged.
            if (!string.IsNullOrEmpty(ToolbarTitle))
            {
                SupportActionBar.Title = ToolbarTitle;
            }
        }

        /// <summary>
        /// The base is not called, so back never closes the activity by itself; with no decline
        /// command nothing happens.
        /// </summary>
        public override void OnBackPressed()
        {
            ViewModel.DeclineCommand?.Execute(null);
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            switch (item.ItemId)
            {
                case global::Android.Resource.Id.Home:
                    OnBackPressed();
                    return true;

                default:
                    return base.OnOptionsItemSelected(item);
            }
        }

        protected override void OnStop()
        {
            base.OnStop();

            ViewModel.OnStop();
        }

        protected override void OnDestroy()
        {
            // The view model is told before the base teardown runs.
            ViewModel.OnMoveFromThisViewModel();
            base.OnDestroy();
        }
    }
}
