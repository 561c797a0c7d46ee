/*
 * The restore-password screen activity makes the email field's Done action press the restore
 * button when that button is enabled. It hides the soft keyboard when restore or cancel is
 * pressed, and sets up a toolbar whose Up arrow acts like Back.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Support.V4.Content;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using FennoVex.Core.MvvmCore;

#pragma warning disable 414, 3021, 168

namespace FennoVex.Droid
{
	[Activity(Label = "FennoVex", Theme = "@style/AppTheme.Dark.NoActionBar", ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait, ConfigurationChanges = Android.Content.PM.ConfigChanges.ScreenSize | Android.Content.PM.ConfigChanges.Orientation)]
	public class RestorePasswordView : BaseActivity<RestorePasswordViewModel>
	{
		protected override void OnCreate(Bundle bundle)
		{
			base.OnCreate(bundle);

			SetContentView(Resource.Layout.RestorePasswordView);


			EditText emailField = FindViewById<EditText>(Resource.Id.emailField);		
			Button btnRestorePassword = FindViewById<Button>(Resource.Id.btnRestorePassword);
			ImageButton btnCancel = FindViewById<ImageButton>(Resource.Id.btnCancel);

			// With Done as the action, the keyboard shows a Done key, and the handler below reacts
			// to it.
			emailField.ImeOptions = ImeAction.Done;
			emailField.EditorAction += (sender, e) =>
			{
				// The keyboard action can't trigger a restore while the button is disabled.
				if (btnRestorePassword.Enabled)
				{
					btnRestorePassword.PerformClick();
				}
			};

			btnRestorePassword.Click += (sender, e) =>
			{
				emailField.ClearFocus();

				// The keyboard is hidden only if some view still has focus after the email field
				// gives it up.
				if (CurrentFocus != null)
				{
					HideSoftKeyboard();
				}
			};

			btnCancel.Click += (sender, e) =>
			{
				emailField.ClearFocus();

				if (CurrentFocus != null)
				{
					HideSoftKeyboard();
				}
			};

			// A colour state list lets the text colour follow the button's enabled state.
			var grayColor = ContextCompat.GetColorStateList(this, Resource.Color.btn_textcolor);
			btnRestorePassword.SetTextColor(grayColor);

			var toolbar = FindViewById<Android.Support.V7.Widget.Toolbar>(Resource.Id.registration_toolbar);
			SetSupportActionBar(toolbar);
			SupportActionBar.SetDisplayShowHomeEnabled(true);
			SupportActionBar.SetDisplayHomeAsUpEnabled(true);
			var drawable = ContextCompat.GetDrawable(this, Resource.Drawable.ic_back);
			SupportActionBar.SetHomeAsUpIndicator(drawable);

			// The title from ToolbarTitle is used only when it is non-empty; otherwise the toolbar
			// keeps its default title.
			if (!string.IsNullOrEmpty(ToolbarTitle))
			{
				SupportActionBar.Title = ToolbarTitle;
			}
		}

		public override bool OnOptionsItemSelected(IMenuItem item)
		{
			var id = item.ItemId;
			// The Up arrow is handled as Back and returns true; other items go to the base class.
			if (id == Android.Resource.Id.Home)
			{
				OnBackPressed();
				return true;
			}
			return base.OnOptionsItemSelected(item);
		}
	}
}
