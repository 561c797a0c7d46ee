/*
 * Shows the splash screen and its custom Facebook button, which drives a LoginButton created in
 * code. A click checks reachability through the view model, logs out of the social service and
 * triggers the LoginButton. The login result returns through OnActivityResult into the callback
 * manager, which calls FacebookCallback. On success the access token goes to the view model's
 * social sign-up command, while cancel and error are ignored.
 */
using System;
using System.Collections.Generic;

using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;

using FennoVex.Core.BLL.Abstraction;
using FennoVex.Core.MvvmCore;

using MvvmCross.Platform;

using Xamarin.Facebook;
using Xamarin.Facebook.Login;
using Xamarin.Facebook.Login.Widget;

namespace FennoVex.Droid
{
    /// <summary>
    /// The task's state is retained even after the user has been away from it for a long time.
    /// </summary>
    [Activity(Label = "FennoVex", Theme = "@style/AppTheme.Dark.NoActionBar",
        AlwaysRetainTaskState = true, ScreenOrientation = ScreenOrientation.Portrait,
        ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize)]
    public class SplashScreenView : BaseActivity<SplashScreenViewModel>
    {
        private ICallbackManager _callbackManager;
        private ISocialNetworkService _socialNetworkService;
        private LoginButton _loginButton;

        void FacebookAuthorize(object sender, EventArgs e)
        {
            var isFacebookReachable = ViewModel.IsFacebookReachable();
            if (isFacebookReachable)
            {
                // Any earlier session is dropped through the social service before a new login
                // starts.
                _socialNetworkService.LogOut();
                // Clicking the LoginButton starts the SDK login flow, with the email read
                // permission set in OnCreate.
                _loginButton.PerformClick();
            }
            else
            {
                // When Facebook is not reachable, the view model's callback handles it and no
                // login is attempted.
                ViewModel.NetworkIsUnavaliableCallback();
            }
        }

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            _socialNetworkService = Mvx.Resolve<ISocialNetworkService>();

            SetContentView(Resource.Layout.splash_screen);

            if (Build.VERSION.SdkInt >= BuildVersionCodes.Lollipop)
            {
                Window.AddFlags(WindowManagerFlags.DrawsSystemBarBackgrounds);

                Window.SetStatusBarColor(Resources.GetColor(Resource.Color.colorAccent));
            }
            var btnFacebookCustom = FindViewById<View>(Resource.Id.btnFacebookCustom);
            // The callback manager must exist before RegisterCallback and before any activity
            // result arrives, since OnActivityResult forwards to it.
            _callbackManager = CallbackManagerFactory.Create();

            _loginButton = new LoginButton(this);
            _loginButton.SetReadPermissions(new List<string>() { "email" });

            var callback = new FacebookCallback<LoginResult>
            {
                HandleSuccess = loginResult =>
                {
                    // IsLoading is set before the command runs, so the view shows loading while
                    // sign-up proceeds.
                    ViewModel.IsLoading = true;
                    ViewModel.SocialSignUpCommand.Execute(loginResult.AccessToken.Token);
                },

                HandleCancel = () =>
                {
                },

                HandleError = loginError =>
                {
                }
            };

            _loginButton.RegisterCallback(_callbackManager, callback);

            btnFacebookCustom.Click += FacebookAuthorize;
        }

        /// <summary>
        /// Adapts the SDK's Java callback interface to settable C# delegates. Each handler is
        /// copied to a local before the null check, so the property is read once per call.
        /// </summary>
        class FacebookCallback<TResult> : Java.Lang.Object, IFacebookCallback where TResult : Java.Lang.Object
        {
            public Action HandleCancel { get; set; }
            public Action<FacebookException> HandleError { get; set; }
            public Action<TResult> HandleSuccess { get; set; }

            public void OnCancel()
            {
                var c = HandleCancel;
                if (c != null)
                    c();
            }

            public void OnError(FacebookException error)
            {
                var c = HandleError;
                if (c != null)
                    c(error);
            }

            /// <summary>
            /// The SDK passes a plain Java object; JavaCast converts it to TResult, which is
            /// LoginResult here.
            /// </summary>
            public void OnSuccess(Java.Lang.Object result)
            {
                var c = HandleSuccess;
                if (c != null)
                    c(result.JavaCast<TResult>());
            }
        }

        protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);

            // Logins must call the facebook callback to invoke the appropriate facebook callback functions. This will fail without this code.
            _callbackManager.OnActivityResult(requestCode, (int)resultCode, data);
        }
    }
}
