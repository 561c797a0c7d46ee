/*
 * Backs the sign-up form. Each change to Login, Password or ReferralCode validates that property
 * and restarts the general async validation; its result, combined with AcceptEULA, decides
 * IsSignUpEnabled. EULA acceptance comes either from the accept action passed to the view's dialog
 * or from an EulaMessage published by EULAViewModel. SignUp checks the fields and checks the
 * referral code if one was given. It then registers, records the current user and fetches the
 * referral code. Finally it clears the stack and opens PinViewModel in Registration mode with
 * FromRegistration set.
 */
namespace FennoVex.Core.MvvmCore
{
    using System;
    using System.Collections.ObjectModel;
    using System.Windows.Input;
    using System.Threading.Tasks;
    using Acr.UserDialogs;
    using FennoVex.Core.SAL.Abstraction.Exceptions;
    using FennoVex.Core.SAL.Abstraction.Sevices.Authorization;
    using FennoVex.Core.BLL.Abstraction;
    using FennoVex.Core.MvvmCore.Messages.Eula;
    using global::MvvmCore.ViewModels.Validation;
    using MvvmCross.Core.ViewModels;
    using MvvmCross.Localization;
    using MvvmCross.Platform.IoC;
    using MvvmCross.Plugins.Messenger;
    using MvvmCross.Plugins.Network.Rest;
    using global::MvvmCore.ViewModels.Validation.Providers;

    public class SignUpViewModel : BaseViewModel, IReferralCodeProvider
    {
        private string _phoneNumber;

        private readonly IRegistrationService _registrationService;
        private readonly IPasswordValidationService _passwordValidationService;
        private readonly IReferralService _referralService;
        /// <summary>
        /// The token is kept in a field because MvvmCross messenger subscriptions are held weakly
        /// by default and would end if the token were collected.
        /// </summary>
        private MvxSubscriptionToken _acceptEULAMessage;

        public SignUpViewModel(ConstructorParameters baseParameters, 
            IRegistrationService registrationService, 
            IPasswordValidationService passwordValidationService, IReferralService referralService)
            : base(baseParameters)
        {
            _registrationService = registrationService;
            _passwordValidationService = passwordValidationService;
            _acceptEULAMessage = Messenger.SubscribeOnMainThread<EulaMessage>(HandleMessage);
            _referralService = referralService;
        }

        /// <summary>
        /// Every EulaMessage updates acceptance, so a decline sets it back to false whichever
        /// screen opened the EULA.
        /// </summary>
        private void HandleMessage(EulaMessage msg)
        {
            AcceptEULA = msg.AcceptanceResult;
        }

        public async void Init()
        {
            Initialize();
        }

        private async void Initialize()
        {
            RestartGeneralAsyncValidation();
        }

        protected override void OnAsyncValidationFinished(bool isSuccessValidation)
        {
            base.OnAsyncValidationFinished(isSuccessValidation);

            // Stores the async validation result; the getter also requires EULA acceptance.
            IsSignUpEnabled = isSuccessValidation;
        }

        /// <summary>
        /// Validators run by priority: the empty check first, then the email format check.
        /// </summary>
        [Validator(typeof(EmptyStringValidator), null, false, 0, Priority = 0)]
        [Validator(typeof(EmailValidator), null, false, 0, Priority = 1)]
        public string Login
        {
            get
            {
                return _login;
            }
            set
            {
                _login = value;

                this.ValidateProperty(() => Login);

                RestartGeneralAsyncValidation();
                RaisePropertyChanged(() => Login);
            }
        }

        [Validator(typeof(PasswordValidator), null, false, 0)]
        public string Password
        {
            get
            {
                return _password;
            }
            set
            {
                _password = value;

                this.ValidateProperty(() => Password);

                RestartGeneralAsyncValidation();
                RaisePropertyChanged(() => Password);
            }
        }

        public string ReferralCode
        {
            get => _referralCode;
            set
            {
                _referralCode = value;

                this.ValidateProperty(() => ReferralCode);

                RestartGeneralAsyncValidation();
                RaisePropertyChanged(() => ReferralCode);
            }
        }

        string _login;
        string _password;
        string _referralCode;

        public bool IsSignUpEnabled
        {
            get
            {
                // For example, a fully valid form still gives false until the EULA is accepted.
                return _isSignUpEnabled && AcceptEULA;
            }
            set
            {
                _isSignUpEnabled = value;
                RaisePropertyChanged(() => IsSignUpEnabled);
                // The EULA error label depends on validation state, so its change is raised here
                // too.
                RaisePropertyChanged(() => ErrorEULALabelHidden);
            }
        }

        bool _isSignUpEnabled;

        private bool IsValidPassword(string password)
        {
            return _passwordValidationService.Validate(password);
        }

        MvxCommand _signUpCommand;

        public ICommand SignUpCommand
        {
            get
            {
                _signUpCommand = _signUpCommand ?? new MvxCommand(SignUp);
                return this._signUpCommand;
            }
        }

        /// <summary>
        /// Empty fields stop here with an alert. Any exception from the referral check shows the
        /// referral error and stops before the loading flag is set. Registration uses the overload
        /// with a referral code only when one was entered. The finally block clears the loading
        /// flag on every path after that point, including the early returns from the catches.
        /// </summary>
        private async void SignUp()
        {
            if (String.IsNullOrEmpty(Login) || String.IsNullOrEmpty(Password))
            {
                await UserDialogs.AlertAsync(TextSource.GetText("EmptyError"), null, TextSource.Global.GetText("Ok"));
                return;
            }

            try
            {
                if (!String.IsNullOrEmpty(ReferralCode))
                {
                    await ValidateReferralCode();
                }
            }
            catch (Exception e)
            {
                ShowReferralCodeError();
                return;
            }

            try
            {
                IsLoading = true;

                if (!String.IsNullOrEmpty(ReferralCode))
                {
                    await _registrationService.RegisterAsync(Login, Password, null, null, ReferralCode);
                } 
                else
                {
                    await _registrationService.RegisterAsync(Login, Password, null, null);
                }
               
                UserService.CurrentUser = Login;
                await _referralService.FetchReferralCodeAsync();
                // PIN creation starts with all navigation history cleared.
                this.ClearStackAndShowViewModel<PinViewModel>(new PinNavigation() { Mode = PinNavigation.PinViewModelMode.Registration, FromRegistration = true });
            }
            catch (UserAlreadyExistsException)
            {
                // An existing user name and a general registration error each get their own alert.
                // All other exceptions go to the shared handler.
                await UserDialogs.AlertAsync(TextSource.GetText("UsernameTaken"), null, TextSource.Global.GetText("Ok"));
                return;
            }
            catch (RegistrationException)
            {
                await UserDialogs.AlertAsync(TextSource.GetText("SignUpError"), null, TextSource.Global.GetText("Ok"));
                return;
            }
            catch (Exception e)
            {
                ResetServerAccessExceptionsGroupId();
                this.ExceptionHandle(e);
                return;
            }
            finally
            {
                IsLoading = false;
            }
        }

        private async Task ShowReferralCodeError()
        {
            await UserDialogs.AlertAsync(TextSource.GetText("ReferralActivateWrongCodeText"), null, TextSource.Global.GetText("Ok"));
        }

        public bool ErrorEULALabelHidden
        {
            get
            {
                // The label shows only when Errors reports true for both Login and Password and
                // the EULA has not been accepted.
                return (!Errors["Login"] || !Errors["Password"] || AcceptEULA);
            }
        }

        public bool AcceptEULA
        {
            get
            {
                return _acceptEULA;
            }
            set
            {
                // Acceptance affects the label, its own binding and the enabled state of sign-up,
                // so all three changes are raised.
                _acceptEULA = value;
                RaisePropertyChanged(() => ErrorEULALabelHidden);
                RaisePropertyChanged(() => AcceptEULA);
                RaisePropertyChanged(()=> IsSignUpEnabled);
            }
        }

        bool _acceptEULA = false;

        MvxCommand _showAcceptEULA;

        public ICommand ShowAcceptEULA
        {
            get
            {
                _showAcceptEULA = _showAcceptEULA ?? new MvxCommand(ShowEULA);
                return this._showAcceptEULA;
            }
        }

        /// <summary>
        /// The dialog text comes from localized keys, and the dialog itself is raised through
        /// OnShowEula for the view to display. The first action opens EULAViewModel with
        /// OpenedFromSplash false; the second marks the EULA as accepted directly. With no
        /// subscriber, nothing is shown.
        /// </summary>
        private void ShowEULA()
        {
            var config = new ConfirmConfig()
            {
                Message = TextSource.GetText("AcceptEULAPopupText"),
                OkText = TextSource.GetText("AcceptEULARead"),
                CancelText = TextSource.GetText("AcceptEULAAccept"),
            };
            OnShowEula?.Invoke(
                () =>
                {
                    ShowViewModel<EULAViewModel>(new EULAViewModel.EulaNav() { OpenedFromSplash = false });
                },
                () =>
                {
                    AcceptEULA = true;
                }, config);
            
        }

        MvxCommand _showReferralConditions;
        public ICommand ShowReferralConditions
        {
            get
            {
                _showReferralConditions = _showReferralConditions ?? new MvxCommand(ShowReferralProgrammConditions);
                return this._showReferralConditions;
            }
        }

        private void ShowReferralProgrammConditions()
        {
            ShowViewModel<ReferralDescriptionViewModel>();
        }

        /// <summary>
        /// The result depends on CheckCodeAsync throwing for a bad code; SignUp treats any
        /// exception from it as an invalid code.
        /// </summary>
        public async Task ValidateReferralCode()
        {
            await _referralService.CheckCodeAsync(this.ReferralCode);
        }

        public event Action<Action, Action, ConfirmConfig> OnShowEula;

        public string Title
        {
            get
            {
                return TextSource.GetText("Title");
            }
        }

        public string LoginPlaceholder
        {
            get
            {
                return TextSource.GetText("LoginHint");
            }
        }

        public string PasswordPlaceholder
        {
            get
            {
                return TextSource.GetText("PasswordHint");
            }
        }

        public string PhoneNumber
        {
            get
            {
                return _phoneNumber;
            }
            set
            {
                _phoneNumber = value;
                RaisePropertyChanged(() => PhoneNumber);

            }
        }

        public Collection<TransactionCellViewModel> Countries
        {
            get
            {
                return null;
            }
        }
	}
}
