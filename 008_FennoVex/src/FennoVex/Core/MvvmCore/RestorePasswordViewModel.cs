/*
 * Handles the forgotten-password screen. Email carries empty-string and email-format validators,
 * and each edit restarts the general async validation, whose result sets IsEnabled.
 * RestorePassword passes the email to the password service, shows a check-your-email alert and
 * then opens the splash screen. An unknown user gets a wrong-credentials alert, and any other
 * error goes to ExceptionHandle.
 */
using System;
using System.Windows.Input;
using FennoVex.Core.BLL.Abstraction;
using FennoVex.Core.BLL.Implementation;
using FennoVex.Core.MvvmCore.Services;
using MvvmCross.Core.ViewModels;

namespace FennoVex.Core.MvvmCore
{
    public class RestorePasswordViewModel : BaseViewModel
    {
        private readonly IPasswordRestoreService _passwordService;

        private string _email;
        private bool _isEnabled;
        private MvxCommand _restorePasswordCommand;

        public RestorePasswordViewModel(ConstructorParameters baseParameters, IPasswordRestoreService passwordRestoreService) : base(baseParameters)
        {
            _passwordService = passwordRestoreService;
           
            // Validation runs once at construction, so IsEnabled starts from the result for the
            // still-empty email.
            Initialize();
            
        }

        [Validator(typeof(EmptyStringValidator), Priority = 0)]
        [Validator(typeof(EmailValidator), Priority = 1)]
        public string Email
        {
            get => _email;
            set
            {
                // SetProperty stores the value and raises the change notification, and the general
                // validation is restarted on every set.
                SetProperty(ref _email, value);
                RestartGeneralAsyncValidation();
            }
        }

        protected override void OnAsyncValidationFinished(bool isSuccessValidation)
        {
            base.OnAsyncValidationFinished(isSuccessValidation);
            IsEnabled = isSuccessValidation;
        }

        public void Initialize()
        {
            RestartGeneralAsyncValidation();
        }

        public bool IsEnabled
        {
            get => _isEnabled;
            set
            {
                _isEnabled = value;
                RaisePropertyChanged(() => IsEnabled);
            }
        }


        public ICommand RestorePasswordCommand =>
            _restorePasswordCommand = _restorePasswordCommand ?? new MvxCommand(RestorePassword);

        /// <summary>
        /// Because this method is async void, no caller can observe an exception it throws; the two
        /// catch blocks keep every exception inside it.
        /// </summary>
        private async void RestorePassword()
        {
            try
            {
                IsLoading = true;
                await _passwordService.RestorePassword(Email);
                await UserDialogs.AlertAsync(TextSource.GetText(nameof(Strings.CheckEmail)),okText: TextSource.Global.GetText(nameof(Strings.Ok)));
                // The splash screen opens only after both the service call and the alert have
                // completed.
                ShowViewModel<SplashScreenViewModel>();
            }
            catch (NoSuchUserException)
            {
                // The specific catch comes before the general one, so an unknown email shows a
                // plain message instead of going to the generic handler.
                await UserDialogs.AlertAsync(TextSource.GetText(nameof(Strings.WrongCredentials)),okText: TextSource.Global.GetText(nameof(Strings.Ok)));
            }
            catch(Exception e)
            {
                ExceptionHandle(e, true);
            }
            finally
            {
                // Loading is cleared on success and on both failure paths.
                IsLoading = false;
            }
        }

        public string Title => TextSource.GetText(nameof(Strings.Title));

        public string EmailPlaseHolder => TextSource.GetText(nameof(Strings.UsernameHint));

    }
}
