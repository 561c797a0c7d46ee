/*
 * Runs the sign-up screen. It wires the login, password and referral code fields, a
 * press-to-reveal eye button, keyboard navigation and the toolbar back arrow. It then binds each
 * field's validation layout to the view model's per-field errors and messages. Enter on login
 * moves focus to password, and Enter on password clicks sign-up when it is enabled. The view
 * model's OnShowEula event is answered with a native two-button dialog.
 */
using System;
using System.Collections.Generic;

using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;
using Android.Graphics;
using Android.OS;
using Android.Support.V4.Content;
using Android.Text;
using Android.Text.Method;
using Android.Views;
using Android.Widget;

using FennoVex.Core.MvvmCore;

using MvvmCross.Binding.BindingContext;

using AlertDialog = Android.Support.V7.App.AlertDialog;
using Toolbar = Android.Support.V7.Widget.Toolbar;

namespace FennoVex.Droid
{
    /// <summary>
    /// The screen is portrait only. Orientation and screen-size changes are declared as handled, so
    /// they do not recreate the activity. AdjustResize shrinks the layout when the keyboard opens.
    /// </summary>
    [Activity(Label = "FennoVex", Theme = "@style/AppTheme.Dark.NoActionBar",
        ScreenOrientation = ScreenOrientation.Portrait, WindowSoftInputMode = SoftInput.AdjustResize,
        ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize)]
    public class SignUpView : BaseActivity<SignUpViewModel>
    {
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            SetContentView(Resource.Layout.activity_sign_up);

            var eye = FindViewById<ImageButton>(Resource.Id.logon_eye);
            var loginField = FindViewById<EditText>(Resource.Id.login_field);
            var passwordField = FindViewById<EditText>(Resource.Id.password_field);
            var referralCodeField = FindViewById<EditText>(Resource.Id.referral_code_field);
            var btnSignUp = FindViewById<Button>(Resource.Id.btn_sign_up);
            var img = FindViewById<ImageButton>(Resource.Id.id_root_layout);

            // The password field takes the login field's typeface so both look alike; the same
            // typeface goes to the listener, which reapplies it after each type switch.
            passwordField.Typeface = loginField.Typeface;

            var passwordFieldTouchListener = new PasswordFieldTouchListener(passwordField, loginField.Typeface);

            eye.SetOnTouchListener(passwordFieldTouchListener);

            // Tints the eye icon light gray (225 on each RGB channel), replacing its own color.
            var colorFilter = new PorterDuffColorFilter(new Color(225, 225, 225), PorterDuff.Mode.SrcIn);
            eye.SetColorFilter(colorFilter);

            // The handler does not check which editor action fired, so any action key on login
            // moves focus to password.
            loginField.EditorAction += (sender, e) =>
            {
                passwordField.RequestFocus();
            };

            passwordField.EditorAction += (sender, e) =>
            {
                // The click is only forwarded while the button is enabled, so the keyboard action
                // cannot bypass the disabled state.
                if (btnSignUp.Enabled)
                    btnSignUp.PerformClick();
            };

            // Both fields lose focus first; the keyboard is hidden only if focus then sits on some
            // other view.
            btnSignUp.Click += (sender, e) =>
            {
                loginField.ClearFocus();
                passwordField.ClearFocus();
                if (CurrentFocus != null)
                    HideSoftKeyboard();
            };

            // Tapping the element found as id_root_layout does the same focus clearing as the
            // sign-up button.
            img.Click += (sender, e) =>
            {
                loginField.ClearFocus();
                passwordField.ClearFocus();
                if (CurrentFocus != null)
                    HideSoftKeyboard();
            };

            // The selector resource lets the text color change with the button's state.
            var textColors = ContextCompat.GetColorStateList(this, Resource.Color.btn_text_color_selector);
            btnSignUp.SetTextColor(textColors);

            // The toolbar becomes the action bar only here, after base.OnCreate has already
            // applied its title binding.
            var toolbar = FindViewById<Toolbar>(Resource.Id.id_toolbar);
            SetSupportActionBar(toolbar);
            SupportActionBar.SetDisplayShowHomeEnabled(true);
            SupportActionBar.SetDisplayHomeAsUpEnabled(true);
            var indicator = ContextCompat.GetDrawable(this, Resource.Drawable.ic_arrow_white);
            SupportActionBar.SetHomeAsUpIndicator(indicator);

            // Repeating the Title binding now that SupportActionBar exists pushes the current
            // title to the new bar.
            var set = this.CreateBindingSet<SignUpView, SignUpViewModel>();
            set.Bind(this).For(v => v.ToolbarTitle).To(vm => vm.Title);
            set.Apply();
            var loginLayout = FindViewById<ValidatableTextInputLayout>(Resource.Id.logon_login_text_input_layout);
            var passwordLayout = FindViewById<ValidatableTextInputLayout>(Resource.Id.logon_password_text_input_layout);
            var referralCodeLayout = FindViewById<ValidatableTextInputLayout>(Resource.Id.referral_code_layout);

            // Each layout binds IsValid to its field's entry in Errors and Message to its entry in
            // ErrorMessages. Two dictionaries are used because one cannot hold the same layout key
            // twice.
            this.AddBindings(new Dictionary<object, string>
            {
                { loginLayout, "IsValid Errors[\"Login\"]"},
                { passwordLayout, "IsValid Errors[\"Password\"]"},
                { referralCodeLayout, "IsValid Errors[\"ReferralCode\"]"}
            });

            this.AddBindings(new Dictionary<object, string>
            {
                { loginLayout, "Message ErrorMessages[\"Login\"]"},
                { passwordLayout, "Message ErrorMessages[\"Password\"]"},
                { referralCodeLayout, "Message ErrorMessages[\"ReferralCode\"]"}
            });

            loginLayout.SetUpInput(loginField);
            passwordLayout.SetUpInput(passwordField, true);
            referralCodeLayout.SetUpInput(referralCodeField);

            // The view model raises OnShowEula with two callbacks and the dialog text, and this
            // activity draws the dialog.
            ViewModel.OnShowEula += this.OnShowEula;
        }

        /// <summary>
        /// The positive button runs onShow and the negative button runs onAccept, each only if it
        /// is non-null. Because the dialog is cancelable, dismissing it with back runs neither.
        /// </summary>
        private void OnShowEula(Action onShow, Action onAccept, Acr.UserDialogs.ConfirmConfig config)
        {
            var alert = new AlertDialog.Builder(this, Resource.Style.Dialog)
                .SetMessage(config.Message)
                .SetTitle(config.Title)
                .SetPositiveButton(config.OkText, (s, a) =>
                {
                    onShow?.Invoke();
                })
                .SetNegativeButton(config.CancelText, (s, a) =>
                {
                    onAccept?.Invoke();
                })
                .SetCancelable(true)
                .Create();

            alert.Show();
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            switch (item.ItemId)
            {
                // The toolbar's up arrow arrives as Android.Resource.Id.Home and is handled as a
                // back press.
                case Android.Resource.Id.Home:
                    OnBackPressed();
                    return true;
            }

            return base.OnOptionsItemSelected(item);
        }
    }
}
