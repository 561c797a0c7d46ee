/*
 * Launcher activity that shows the splash layout while MvvmCross starts, and leaves no history
 * entry. On create, it colours the status bar on API 21 and above. It then saves the "Id" extra of
 * the launch intent as the info message to open.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using FennoVex.Core.BLL.Implementation.Services;
using FennoVex.Droid.Providers;
using MvvmCross.Droid.Views;

namespace FennoVex.Droid
{
	[Activity(Label = "FennoVex", Theme = "@style/AppTheme.Dark.NoActionBar", MainLauncher = true, NoHistory = true, ScreenOrientation = ScreenOrientation.Portrait)]
	public class SplashScreen : MvxSplashScreenActivity
	{
		public SplashScreen() : base(Resource.Layout.SplashScreen)
        {
        }

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
			
			// Status bar colouring APIs exist only from SDK 21, so older devices skip this block.
			if ((int)Build.VERSION.SdkInt >= 21)
			{
				Window.AddFlags(WindowManagerFlags.DrawsSystemBarBackgrounds);
				Window.SetStatusBarColor(Resources.GetColor(Resource.Color.background_top));
			}
			SaveMessageIdToOpen();
		}

		void SaveMessageIdToOpen()
		{
			var settings = new LocalStorage(this);
			var factory = SettingsService.GetInstance(settings);
			var extra = Intent.Extras;
			// With no extras, null is stored, which clears any message id saved earlier.
			factory.InfoMessageIdToOpen = extra?.GetString("Id");
		}
	}
}
