/*
 * Drives the sign-in screen. Init pre-fills the login from the remembered email and turns on
 * RememberEmail when a login is present. Every change to Login or Password reruns validation, and
 * the result of the general async validation sets IsSignInEnabled. SignIn authorizes through the
 * authorization service, records the current user, and stores or clears the remembered email
 * according to RememberEmail. It then opens the PIN screen in registration mode.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using FennoVex.Core.BLL.Abstraction;
using FennoVex.Core.MvvmCore.Services;
using MvvmCross.Core.ViewModels;

namespace FennoVex.Core.MvvmCore
{
    public class LoginViewModel : BaseViewModel
    {

        private string _login;
        private string _password;
        private bool _isSignInEnabled;

        private MvxCommand _signInCommand;
        private MvxCommand _restorePasswordCommand;
        
        private bool _rememberEmail;
        private MvxCommand _rememberEmailCommand;
        private MvxCommand _discardRemeberCommand;

        public LoginViewModel(ConstructorParameters baseParameters) : base(baseParameters)
        {
             
        }

        public void Init()
        {
            // Initialize is started without being awaited, but its body contains no await, so it
            // runs to completion synchronously before Init returns.
            Initialize();
        }

        private async Task Initialize()
        {
            try
            {
                IsLoading = true;
                var rememberEmail = UserService.RememberedCredentials;
                if (!string.IsNullOrEmpty(rememberEmail))
                {
                    Login = rememberEmail;
                }

                // This is checked separately from the block above, so a Login already set before
                // Init also turns on RememberEmail.
                if (!string.IsNullOrEmpty(Login))
                {
                    RememberEmail = true;
                }

            }
            catch (Exception e)
            {
                ExceptionHandle(e, handleAlways: true);
            }
            finally
            {
                IsLoading = false;
                // This runs in finally, so the sign-in button state is recomputed even when
                // reading the remembered credentials throws.
                RestartGeneralAsyncValidation();
            }
        }
                
        protected override void OnAsyncValidationFinished(bool isSuccessValidation)
        {
            base.OnAsyncValidationFinished(isSuccessValidation);
            // The sign-in button is enabled only while the whole form passes validation.
            IsSignInEnabled = isSuccessValidation;
        }
        
        [Validator(typeof(EmptyStringValidator), Priority = 0)]
        [Validator(typeof(EmailValidator), Priority = 1)]
        public string Login
        {
            get { return _login; }
            set
            {
                _login = value;
                RaisePropertyChanged(() => Login);
                // ValidateProperty checks this property's own validators, and the general
                // validation is then restarted so the button state follows the new value.
                ValidateProperty(() => Login);
                RestartGeneralAsyncValidation();
            }
        }

        [Validator(typeof(EmptyStringValidator))]
        public string Password
        {
            get { return _password; }
            set
            {
                _password = value;
                ValidateProperty(() => Password);
                RestartGeneralAsyncValidation();
                RaisePropertyChanged(() => Password);
            }
        }

        public bool IsSignInEnabled
        {
            get { return _isSignInEnabled; }
            set { _isSignInEnabled = value; RaisePropertyChanged(() => IsSignInEnabled); }
        }

        /// <summary>
        /// The command is created on first access and reused after that.
        /// </summary>
        public ICommand SignInCommand =>
            _signInCommand = _signInCommand ?? new MvxCommand(SignIn);

        /// <summary>
        /// The body is empty and does not call the base method, so a logout message causes no
        /// action on this screen.
        /// </summary>
        public override void OnLogout(LogoutMessage obj)
        {
            
        }

        public async void SignIn()
        {
            // Only null is rejected here; empty strings are passed on to the authorization call.
            // For example, both fields are still null before the user has typed anything.
            if (Login == null || Password == null)
            {
                await UserDialogs.AlertAsync(TextSource.GetText(nameof(Strings.EmptyError)),
                    okText: TextSource.Global.GetText(nameof(Strings.Ok)));
                return;
            }
            try
            {
                IsLoading = true;
                await AuthorizationService.LoginAuthorize(Login, Password);

                // This is reached only if LoginAuthorize completed without throwing.
                UserService.CurrentUser = Login;

                if (RememberEmail)
                {
                    UserService.RememberedCredentials = Login;
                }
                else
                {
                    // When RememberEmail is off, any email saved by an earlier sign-in is cleared.
                    UserService.RememberedCredentials = string.Empty;
                }

                ClearStackAndShowViewModel<PinViewModel>(new PinNavigation()
                {
                    Mode = PinNavigation.PinViewModelMode.Registration
                });

            }
            catch(Exception e)
            {
                // Clearing the password goes through its setter, so validation reruns and the
                // empty-string validator keeps sign-in disabled until a new password is typed.
                Password = string.Empty;
                ExceptionHandle(e, true);
            }
            finally
            {
                IsLoading = false;
            }
        }

        public ICommand RestorePasswordCommand =>
            _restorePasswordCommand = _restorePasswordCommand ?? new MvxCommand(RestorePassword);

        private void RestorePassword()
        {
            ShowViewModel<RestorePasswordViewModel>();
        }

        public bool RememberEmail
        {
            get => _rememberEmail;
            set
            {
                _rememberEmail = value; 
                RaisePropertyChanged(() => RememberEmail);
            }
        }

        public ICommand RememberEmailCommand =>
            _rememberEmailCommand = _rememberEmailCommand ?? new MvxCommand(() =>
            {
                // The toggled value takes effect only at the next successful SignIn, where it
                // decides whether the email is stored.
                RememberEmail = !RememberEmail;
            });

        public ICommand DiscardEmailCommand =>
            _discardRemeberCommand = _discardRemeberCommand ?? new MvxCommand(() =>
            {
                // Unlike the toggle above, this always turns the option off.
                RememberEmail = false;
            });

        /// <summary>
        /// The text is read from TextSource on each access and is not cached.
        /// </summary>
        public string Title => TextSource.GetText(nameof(Strings.Title));

        public string EmailPlaseHolder => TextSource.GetText(nameof(Strings.UsernameHint));

        public string PasswordPlaseHolder => TextSource.GetText(nameof(Strings.PasswordHint));		
        
    }
}
