/*
 * Activity that shows the actv_referral_description layout with a toolbar as its action bar. The
 * up button shows the close-button drawable and acts like Back. The title comes from the
 * ViewModel's text source, and the activity is portrait only.
 */
using Android.App;
using Android.Content.PM;
using Android.Graphics.Drawables;
using Android.Support.V4.Content;
using Android.Support.V7.Widget;
using FennoVex.Core.MvvmCore;


namespace FennoVex.Droid.Views.Referral
{
    [Activity(Theme = "@style/AppTheme.Dark.NoActionBar", ScreenOrientation = ScreenOrientation.Portrait, WindowSoftInputMode = Android.Views.SoftInput.AdjustResize, ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize)]
    public class ReferralDescriptionView : BaseActivity<ReferralDescriptionViewModel>
    {
        /// <summary>
        /// The toolbar must be set as the support action bar first; with the NoActionBar theme
        /// there is no action bar to configure until then.
        /// </summary>
        void InitializeActionBar(BaseActivity<ReferralDescriptionViewModel> parentActivity, Toolbar toolbar, Drawable arrow)
        {
            parentActivity.SetSupportActionBar(toolbar);
            var actionBar = parentActivity.SupportActionBar;

            actionBar.SetDisplayShowHomeEnabled(true);
            actionBar.SetDisplayHomeAsUpEnabled(true);
            actionBar.SetHomeAsUpIndicator(arrow);

            // The "Title" text also becomes the activity title. When it is null or empty, the
            // action bar keeps its existing title.
            Title = ViewModel.TextSource.GetText("Title");
            if (!string.IsNullOrEmpty(Title))
                actionBar.Title = Title;
        }

        protected override void OnCreate(Android.OS.Bundle bundle)
        {
            base.OnCreate(bundle);

            SetContentView(Resource.Layout.actv_referral_description);

            var toolbar = FindViewById<Toolbar>(Resource.Id.toolbar);
            var arrow = ContextCompat.GetDrawable(this, Resource.Drawable.ic_CloseButton);

            InitializeActionBar(this, toolbar, arrow);
        }

        public override bool OnOptionsItemSelected(Android.Views.IMenuItem item)
        {
            switch (item.ItemId)
            {
                // The home item, shown with the close icon, runs the normal back behavior.
                case Android.Resource.Id.Home:
                    OnBackPressed();
                    return true;

                default:
                    return base.OnOptionsItemSelected(item);
            }
        }
    }
}
