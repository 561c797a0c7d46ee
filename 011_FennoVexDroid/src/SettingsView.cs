/*
 * The settings screen is a portrait activity whose whole content comes from the SettingsView
 * layout.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using FennoVex.Core.MvvmCore;

namespace FennoVex.Droid
{
	[Activity(Label = "FennoVex", Theme = "@style/AppTheme.Dark.NoActionBar", ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait, ConfigurationChanges = Android.Content.PM.ConfigChanges.ScreenSize | Android.Content.PM.ConfigChanges.Orientation)]
	public class SettingsView : BaseActivity<SettingsViewModel>
	{
		/// <summary>
		/// No views are looked up, bound or wired in code here.
		/// </summary>
		protected override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);
			SetContentView(Resource.Layout.SettingsView);
		}
	}
}
