/*
 * Activity that hosts AddPhoneNumberFragment and hands it the activity's own
 * AddRegistrationPhoneViewModel, so both share one instance. It is portrait only, and AdjustResize
 * makes the soft keyboard shrink the layout instead of covering it.
 */
using System;

using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using FennoVex.Droid.Fragments;
using FennoVex.Droid.Views;
using MvvmCore.ViewModels.VerificationPhoneNumber;
using MvvmCross.Droid.Shared.Attributes;
using MvvmCross.Droid.Support.V4;
using MvvmCross.Plugins.Messenger;
using Android.Views.InputMethods;

namespace FennoVex.Droid.Views.Phone
{
    [Activity(Label = "FennoVex", Theme = "@style/AppTheme.Dark.NoActionBar",
        ScreenOrientation = ScreenOrientation.Portrait, WindowSoftInputMode = SoftInput.AdjustResize, ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize)]
    public class AddRegistrationPhoneView : BaseActivity<AddRegistrationPhoneViewModel>
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.frm_activity_frame);

            // The fragment's cache tag is used as the transaction tag, so the fragment can be
            // found by that tag later.
            var fragment = new AddPhoneNumberFragment() { ViewModel = ViewModel };
            SupportFragmentManager.BeginTransaction()
                .Replace(Resource.Id.home_panel_container, fragment, fragment.UniqueImmutableCacheTag).Commit();
        }

        public override void OnBackPressed()
        {
            // The ViewModel is closed before the default back handling runs.
            ViewModel.Close();
            base.OnBackPressed();
        }
    }
}
