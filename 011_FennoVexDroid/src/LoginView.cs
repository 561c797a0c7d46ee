/*
 * The login screen activity wires keyboard flow from the login field to the password field and
 * then to the sign-in button. It dismisses the soft keyboard when either sign-in button is
 * pressed. It binds the login text and each field's validation state and message to the view
 * model, and makes the toolbar's Up arrow act like Back. The show/hide button gets a touch
 * listener built from the password field and the login field's typeface.
 */
using System.Collections.Generic;
using Android.App;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Support.V4.Content;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using FennoVex.Core.MvvmCore;
using MvvmCross.Binding.BindingContext;

#pragma warning disable 414, 3021, 168

namespace FennoVex.Droid
{
	[Activity(Label = "FennoVex", Theme = "@style/AppTheme.Dark.NoActionBar", ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait, WindowSoftInputMode = SoftInput.AdjustPan, ConfigurationChanges = Android.Content.PM.ConfigChanges.ScreenSize | Android.Content.PM.ConfigChanges.Orientation)]
	public class LoginView : BaseActivity<LoginViewModel>
	{
		protected override void OnCreate(Bundle bundle)
		{
			base.OnCreate(bundle);

			SetContentView(Resource.Layout.LoginView);

			ImageButton btnShowHideText = FindViewById<ImageButton>(Resource.Id.btnShowHideText);
			EditText loginField = FindViewById<EditText>(Resource.Id.loginField);
			EditText passwordField = FindViewById<EditText>(Resource.Id.passwordField);
			Button btnSignIn = FindViewById<Button>(Resource.Id.btnSignIn);
			ImageButton btnSignInWithFacebook = FindViewById<ImageButton>(Resource.Id.btnSignInWithFacebook);

			// The password field gets the login field's typeface, and the same typeface is handed
			// to the touch listener below.
			passwordField.Typeface = loginField.Typeface;

			var touchListener = new PasswordFieldTouchListener(passwordField, loginField.Typeface);

			btnShowHideText.SetOnTouchListener(touchListener);

			// SrcIn keeps the button image's shape and paints it a flat light gray of 225,225,225.
			PorterDuffColorFilter showHideButtonColorFilter = new PorterDuffColorFilter(new Color(225, 225, 225), PorterDuff.Mode.SrcIn);

			btnShowHideText.SetColorFilter(showHideButtonColorFilter);

			// Any editor action on the login field, such as its keyboard action key, moves focus
			// to the password field.
			loginField.EditorAction += (sender, e) =>
			{
				passwordField.RequestFocus();
			};

			// The keyboard action only clicks sign-in when the button is enabled, so it can't go
			// past the button's disabled state.
			passwordField.EditorAction += (sender, e) =>
			{
				if (btnSignIn.Enabled)
				{
					btnSignIn.PerformClick();
				}
			};

			// The keyboard is hidden only if the activity still reports a focused view after both
			// fields give up focus.
			btnSignIn.Click += (sender, e) => 
			{
				loginField.ClearFocus();
				passwordField.ClearFocus();

				if (CurrentFocus != null)
				{
					HideSoftKeyboard();
				}
			};

			// The Facebook button handles focus and the keyboard the same way as the regular
			// sign-in button.
			btnSignInWithFacebook.Click += (sender, e) => 
			{
				loginField.ClearFocus();
				passwordField.ClearFocus();

				if (CurrentFocus != null)
				{
					HideSoftKeyboard();
				}
			};

			// A colour state list lets the text colour follow the button's state, for example
			// enabled or disabled.
			var grayColor = ContextCompat.GetColorStateList(this, Resource.Color.btn_textcolor);
			btnSignIn.SetTextColor(grayColor);

			var toolbar = FindViewById<Android.Support.V7.Widget.Toolbar>(Resource.Id.registration_toolbar);
			SetSupportActionBar(toolbar);
			SupportActionBar.SetDisplayShowHomeEnabled(true);
			SupportActionBar.SetDisplayHomeAsUpEnabled(true);
			var drawable = ContextCompat.GetDrawable(this, Resource.Drawable.ic_back);
			SupportActionBar.SetHomeAsUpIndicator(drawable);

			if (!string.IsNullOrEmpty(ToolbarTitle))
			{
				SupportActionBar.Title = ToolbarTitle;
			}

			var set = this.CreateBindingSet<LoginView, LoginViewModel>();
			// Only the login text is bound here; the password is wired up through passwordLayout.SetUpInput
			// below.
			set.Bind(loginField).For(v => v.Text).To(vm => vm.Login);

			set.Apply();


			var loginLayout = FindViewById<ValidatableTextInputLayout>(Resource.Id.loginInput);
			var passwordLayout = FindViewById<ValidatableTextInputLayout>(Resource.Id.passwordInput);

			// Each string binds a layout property to one key of a view-model indexer. Here IsValid
			// is bound to Errors["Login"] or Errors["Password"], and below Message is bound to
			// ErrorMessages of the same key.
			this.AddBindings(new Dictionary<object, string>() 
			{
				{ loginLayout, "IsValid Errors[\"Login\"]" },
				{ passwordLayout,"IsValid Errors[\"Password\"]" }
			});

			this.AddBindings(new Dictionary<object, string>() 
			{
				{loginLayout, "Message ErrorMessages[\"Login\"]" },
				{passwordLayout, "Message ErrorMessages[\"Password\"]" }
			});

			// Only the password layout passes true as the second argument.
			loginLayout.SetUpInput(loginField, false, false);
			passwordLayout.SetUpInput(passwordField, true, false);
		}

		/// <summary>
		/// The Up arrow reports android.R.id.home. It is handled as Back and returns true, and any
		/// other item goes to the base class.
		/// </summary>
		public override bool OnOptionsItemSelected(IMenuItem item)
		{
			var id = item.ItemId;
			if (id == Android.Resource.Id.Home)
			{
				OnBackPressed();
				return true;
			}
			return base.OnOptionsItemSelected(item);
		}
	}
}
