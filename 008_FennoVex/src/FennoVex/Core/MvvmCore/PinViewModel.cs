/*
 * Drives a four-digit PIN pad in two flows: sign-in (Default and Overlay modes) and registration
 * (create, then confirm). Each tap stores a digit in _pin at currentIndex. On the fourth digit,
 * _pinCompletedAction runs; the Prepare methods point it at ValidatePin, ConfirmNewPin or
 * ValidateConfirmation. After a successful server call, settings, the push token and the country
 * list are refreshed. The screen then navigates away and the pin overlay service is switched off.
 * Failures mark the circles as wrong, show a message, and send the user back to the start of the
 * current flow.
 */
namespace FennoVex.Core.MvvmCore
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;
    using System.Windows.Input;
    using Acr.UserDialogs;
    using FennoVex.Core.BLL.Abstraction;
    using FennoVex.Core.BLL.Abstraction.Services.Countries;
    using FennoVex.Core.BLL.Abstraction.Services.Settings;
    using FennoVex.Core.BLL.Abstraction;
    using FennoVex.Core.BLL.Abstraction.Models;
    using FennoVex.Core.DAL.Abstraction;
    using FennoVex.Core.DAL.Implemantation;
    using FennoVex.Core.MvvmCore.Messages;
    using PhoneNumbers;
    using FennoVex.Core.SAL.Abstraction.Exceptions;
    using FennoVex.Core.SAL.Abstraction.Sevices.Authorization;
    using FennoVex.Core.AL.Abstraction;
    using MvvmCross.Core.ViewModels;
    using MvvmCross.Localization;
    using MvvmCross.Plugins.Messenger;
    using MvvmCross.Plugins.Network.Rest;
    using FennoVex.Core.MvvmCore.Services;

    public class PinViewModel : BaseViewModel, ICanShowNotification
    {
        private readonly IRegistrationService _registrationService;
        private readonly IPinOverlayService _pinOverlayService;
        private readonly IReferralService _referralService;
        private IFCMTokenService _fcmTokenService;
        private readonly IServerAddressesSettingsUpdater _serverAdressesUpdater;
        private readonly ISettingUpdater _commonSettingUpdater;
        private IEnumerable<ISettingUpdater> _settingUpdatersList;
        private readonly ICountryService _countryService;

        /// <summary>
        /// Set by PrepareRegistration, PrepareConfirmation and PrepareSignIn, and invoked by
        /// RegisterNumber once four digits are in.
        /// </summary>
        private Action _pinCompletedAction;

        /// <summary>
        /// Holds the first PIN typed during registration so the confirmation entry can be compared
        /// against it.
        /// </summary>
        private int[] _newPin;
        /// <summary>
        /// Its length of 4 matches the fixed limit used by RegisterNumber, SetAllCircles and
        /// FillCirclesToIndex.
        /// </summary>
        private int[] _pin = new int[4];

        /// <summary>
        /// A new enum array defaults every element to Empty, the value 0, so all circles start out
        /// empty.
        /// </summary>
        private PinViewModel.PinCircleStatus[] _circles = new PinViewModel.PinCircleStatus[4];
        /// <summary>
        /// Notifications received while the PIN screen is up are queued here and replayed after an
        /// overlay sign-in succeeds.
        /// </summary>
        private List<Notification> _notifications;
       
        public PinNavigation Nav { get; private set; }

        public PinViewModel(ConstructorParameters baseParameters, IRegistrationService registrationService,
            IUserDialogs pinBlockingUserDialog, IPinOverlayService pinOverlayService, IFCMTokenService fcmTokenService, 
            IReferralService referralService, ISettingUpdater commonsettingUpdater, ICountryService countryService, IServerAddressesSettingsUpdater serverAdressesUpdater)
            : base(baseParameters)
        {
            _registrationService = registrationService;
            _pinOverlayService = pinOverlayService;
            _notifications = new List<Notification>();
            _referralService = referralService;
            UserDialogs = pinBlockingUserDialog;
            // The four services checked here throw on null at construction; the other services are
            // stored as passed.
            _fcmTokenService = fcmTokenService ?? throw new ArgumentNullException(nameof(fcmTokenService));
            _serverAdressesUpdater = serverAdressesUpdater ?? throw new ArgumentNullException(nameof(serverAdressesUpdater));
            _commonSettingUpdater = commonsettingUpdater ?? throw new ArgumentNullException(nameof(commonsettingUpdater));
            _countryService = countryService ?? throw new ArgumentNullException(nameof(countryService));
        }

        public void Init(PinNavigation nav)
        {
            Initialize(nav);
        }

        /// <summary>
        /// This method contains no await, so it runs to completion inside Init. Registration mode
        /// prepares PIN creation, while Overlay and Default both prepare sign-in. The overlay
        /// service is marked active only after the flow is set up. Any exception goes to
        /// ExceptionHandle, and the loading flag is cleared either way.
        /// </summary>
        private async void Initialize(PinNavigation nav)
        {
            try
            {
                IsLoading = true;

                Nav = nav;
                switch (nav.Mode)
                {
                    case PinNavigation.PinViewModelMode.Registration:
                        PrepareRegistration();
                        break;
                    case PinNavigation.PinViewModelMode.Overlay:
                        PrepareSignIn();
                        break;
                    case PinNavigation.PinViewModelMode.Default:
                        PrepareSignIn();
                        break;
                }

                _pinOverlayService.IsActive = true;
            }
            catch (Exception e)
            {
                ExceptionHandle(e);
            }
            finally
            {
                IsLoading = false;
            }
        }
       
        /// <summary>
        /// Passes the common settings updater and the server address updater, in that order,
        /// together with the app's current crypto currency. The list is rebuilt on every call.
        /// </summary>
        private async Task UpdateSettings()
        {
            _settingUpdatersList = new List<ISettingUpdater>()
                                                            {
                                                                _commonSettingUpdater,
                                                                _serverAdressesUpdater,
                                                            };
                     
            await _settingsService.UpdateSettingsAsync(this.CurrentAppCryptoCurrency, _settingUpdatersList);
        }

       
        /// <summary>
        /// Used when registration fails after the PIN was confirmed: creation starts over with
        /// every circle cleared.
        /// </summary>
        private void FailedCreatePin()
        {
            PrepareRegistration();
            SetAllCircles(PinCircleStatus.Empty);
        }

        /// <summary>
        /// Resets the entry position and the digits but leaves the circles alone; callers reset
        /// them themselves, either at once or after a delay.
        /// </summary>
        private void PrepareRegistration()
        {
            currentIndex = 0;
            _pin = new int[4];
            TitleText = TextSource.GetText("CreatePIN");
            IsHelpVisible = false;
            _pinCompletedAction = ConfirmNewPin;
        }

        /// <summary>
        /// Clears the circles at once, because all four are still shown as filled from the creation
        /// step.
        /// </summary>
        private void PrepareConfirmation()
        {
            currentIndex = 0;
            SetAllCircles(PinCircleStatus.Empty);
            _pin = new int[4];
            TitleText = TextSource.GetText("ConfirmPIN");
            IsHelpVisible = false;
            _pinCompletedAction = ValidateConfirmation;
        }

        /// <summary>
        /// Only the sign-in flow shows the help element.
        /// </summary>
        private void PrepareSignIn()
        {
            currentIndex = 0;
            _pin = new int[4];

            TitleText = TextSource.GetText("Greetings");
            IsHelpVisible = true;
            _pinCompletedAction = ValidatePin;
        }

        public async Task SendPushNotificationToken()
        {
            await _fcmTokenService.RefreshTokenAsync();
        }

        /// <summary>
        /// Overrides the base behaviour: notifications are only queued here, on a task started
        /// through the task factory. The list is recreated if missing, because ValidatePin sets it
        /// to null after replaying it.
        /// </summary>
        public override Task ShowNotification(Notification notification)
        {
            return Task.Factory.StartNew(() => {
                if (_notifications == null)
                {
                    _notifications = new List<Notification>();
                }
                _notifications.Add(notification);
            });
        }


        /// <summary>
        /// Order of work: authorize with the PIN, update settings, refresh the push token, update
        /// countries, then navigate. In Overlay mode the screen closes and queued notifications are
        /// shown through the base class; in other modes the stack is cleared and the root screen is
        /// shown. LoginMessage and KYCCheckMessage are published only after a successful sign-in.
        /// </summary>
        private async void ValidatePin()
        {
            try
            {
                // Joins the digits into a string; for example, digits 1, 2, 3, 4 become "1234".
                var pin = _pin.Select(x => x.ToString()).Aggregate((x, a) => x + a);
                IsLoading = true;
                await AuthorizationService.PinAuthorize(pin);
             
                await UpdateSettings();       

                await SendPushNotificationToken();

                await _countryService.UpdateCountriesAsync(default(CancellationToken));

                if (Nav.Mode == PinNavigation.PinViewModelMode.Overlay)
                {
                    Close(this);
                    foreach (Notification notification in _notifications)
                    {
                        await base.ShowNotification(notification);                     
                    }
                    // Set to null so that a later ShowNotification starts a fresh queue instead of
                    // replaying these notifications again.
                    _notifications = null;
                }
                else
                {
                    this.ClearStackAndShowViewModel<RootViewModel>();
                }
                _pinOverlayService.IsActive = false;

                Messenger.Publish(new LoginMessage(this));
                Messenger.Publish(new KYCCheckMessage(this));
                IsLoading = false;
            }
            catch (PinInvalidException e)
            {
                // A wrong PIN shows the server's message and restarts sign-in.
                HandleBadSignIn(e.Message);
            }
            catch (RegisteredOnAnotherDeviceException e)
            {
                // The user is told and then logged out to the splash screen.
                await UserDialogs.AlertAsync(e.Message, null, TextSource.Global.GetText("Ok"));
                NavigateToSplashScreen();
            }
            catch (PinExceedsMaximumException e)
            {
                // The bad-PIN feedback is shown first; then the limit alert appears and the user
                // is logged out.
                HandleBadSignIn(e.Message);
                HandleMaximumPinAttemptsExceeds();
            }
            catch (Exception e)
            {
                // Any other failure goes to the general handler, and the pad is cleared back to a
                // fresh sign-in.
                ResetServerAccessExceptionsGroupId();
                this.ExceptionHandle(e);
                SetAllCircles(PinCircleStatus.Empty);
                PrepareSignIn();
            }
            finally
            {
                IsLoading = false;
            }
        }

        public async Task HandleMaximumPinAttemptsExceeds()
        {
            await UserDialogs.AlertAsync(TextSource.GetText("MaximumPinAttempts"), null, TextSource.Global.GetText("Ok"));
            NavigateToSplashScreen();
        }

        /// <summary>
        /// The wrong-state circles, the message and the ShakeTheDots event happen at once. The
        /// hiding of the message and the clearing of the circles run on a continuation 3000 ms
        /// later. The sign-in state is reset immediately, not after the delay.
        /// </summary>
        private void HandleBadSignIn(string message)
        {
            this.SetAllCircles(PinCircleStatus.Wrong);
            this.ErrorTextVisible = true;
            this.ErrorText = message;

            ShakeTheDots?.Invoke();

            Task.Delay(3000).ContinueWith(arg =>
            {
                ErrorTextVisible = false;
                SetAllCircles(PinCircleStatus.Empty);
            });

            PrepareSignIn();

            IsLoading = false;
        }

        /// <summary>
        /// Keeps the reference to the first entry. PrepareConfirmation then gives _pin a new array,
        /// so the second entry does not overwrite it.
        /// </summary>
        private void ConfirmNewPin()
        {
            _newPin = _pin;
            PrepareConfirmation();
        }

        /// <summary>
        /// The two entries are compared digit by digit. For example, 1,2,3,4 against 1,2,4,3 fails
        /// and the user is sent back to creation with WrongConfirmation. When they match, the
        /// follow-up work runs in a continuation of RegisterPin. A faulted task rethrows its inner
        /// exception, so the handler sees the original exception rather than the aggregate wrapper.
        /// A canceled task becomes a TaskCanceledException.
        /// </summary>
        private async void ValidateConfirmation()
        {
            IsLoading = true;
            if (_pin.SequenceEqual(_newPin))
            {
                var pin = _pin.Select(x => x.ToString()).Aggregate((x, a) => x + a);
               
                try
                {
                    await _registrationService
                        .RegisterPin(pin)
                        .ContinueWith(async t =>
                        {
                            try
                            {
                                if (t.IsFaulted)
                                {
                                    if (t.Exception.InnerException != null)
                                    {
                                        throw t.Exception.InnerException;
                                    }

                                    throw t.Exception;
                                }

                                if (t.IsCanceled)
                                {
                                    throw new TaskCanceledException(t);
                                }

                                await UpdateSettings();

                                await SendPushNotificationToken();
                                await _referralService.FetchReferralCodeAsync();
                                await _countryService.UpdateCountriesAsync(default(CancellationToken));
                                // Users arriving from sign-up go on to add a phone number; others
                                // go to the root screen.
                                if (Nav.FromRegistration)
                                {
                                    this.ClearStackAndShowViewModel<global::MvvmCore.ViewModels.VerificationPhoneNumber.AddRegistrationPhoneViewModel>();
                                }
                                else
                                {
                                    this.ClearStackAndShowViewModel<RootViewModel>();
                                }

                                _pinOverlayService.IsActive = false;

                                Messenger.Publish(new KYCCheckMessage(this));
                            }
                            catch (Exception e)
                            {
                                ResetServerAccessExceptionsGroupId();
                                this.ExceptionHandle(e);
                                FailedCreatePin();
                            }
                            finally
                            {
                                IsLoading = false;
                            }
                        }
                    );
                }
                catch (NetworkIsUnreachableException ex)
                {
                    // An unreachable network restarts PIN creation without the wrong-PIN
                    // animation.
                    IsLoading = false;
                    ShowError(ex);
                    PrepareRegistration();
                }
                catch (Exception e)
                {
                    // Other failures show the general error and the PINRegistrationError feedback,
                    // then restart creation.
                    IsLoading = false;
                    this.ExceptionHandle(e);
                    HandleBadRegistration(TextSource.GetText("PINRegistrationError"));
                }
            }
            else
            {

                HandleBadRegistration(TextSource.GetText("WrongConfirmation"));
            }
        }

        /// <summary>
        /// Same feedback sequence as HandleBadSignIn, except that it restarts PIN creation instead
        /// of sign-in.
        /// </summary>
        private void HandleBadRegistration(string message)
        {
            this.SetAllCircles(PinCircleStatus.Wrong);
            this.ErrorTextVisible = true;
            this.ErrorText = message;

            ShakeTheDots?.Invoke();

            Task.Delay(3000).ContinueWith(arg =>
            {
                this.ErrorTextVisible = false;
                this.SetAllCircles(PinCircleStatus.Empty);
            });

            this.PrepareRegistration();

            this.IsLoading = false;
        }

        private void SetAllCircles(PinCircleStatus status)
        {
            // A new array is assigned so SetProperty sees a different reference and raises the
            // change.
            Circles = new[] { status, status, status, status };
        }

        /// <summary>
        /// Fills every circle up to and including index; for example, index 1 gives Filled, Filled,
        /// Empty, Empty.
        /// </summary>
        private void FillCirclesToIndex(int index)
        {
            Circles = Enumerable.Range(0, 4).Select(x => x <= index
                ? PinCircleStatus.Filled
                : PinCircleStatus.Empty).ToArray();
        }

        public PinViewModel.PinCircleStatus[] Circles
        {
            get
            {
                return this._circles;
            }
            set
            {
                this.SetProperty(ref this._circles, value, "Circles");
            }
        }

        private MvxCommand<int> _numberTappedCommand;
        public ICommand NumberTappedCommand
        {
            get
            {
                _numberTappedCommand = _numberTappedCommand ?? new MvxCommand<int>(RegisterNumber);
                return this._numberTappedCommand;
            }
        }

        int currentIndex = 0;

        /// <summary>
        /// Taps after the fourth digit are ignored until a Prepare method resets currentIndex. For
        /// example, the third tap writes _pin[2], fills circles 0 to 2 and moves the index to 3.
        /// The fourth tap starts a 50 ms delay, after which the completion action runs on a
        /// continuation rather than inside the tap handler.
        /// </summary>
        private void RegisterNumber(int number)
        {
            if (currentIndex >= 4)
                return;

            _pin[currentIndex] = number;
            FillCirclesToIndex(currentIndex);
            currentIndex++;
            RaisePropertyChanged(() => Circles);

            if (currentIndex == 4)
            {
                Task.Delay(50).ContinueWith(arg =>
                {
                    _pinCompletedAction();
                });
            }
        }

        private MvxCommand _clearCommand;
        public ICommand ClearCommand
        {
            get
            {
                _clearCommand = _clearCommand ?? new MvxCommand(ClearPin);
                return this._clearCommand;
            }
        }

        /// <summary>
        /// Only steps the index back and empties that circle; the old digit stays in _pin until the
        /// next tap overwrites it. The circle array is changed in place, so SetProperty is not
        /// involved and the change is raised explicitly.
        /// </summary>
        private void ClearPin()
        {
            if (currentIndex == 0)
            {
                return;
            }

            currentIndex--;
            Circles[currentIndex] = PinCircleStatus.Empty;

            RaisePropertyChanged(() => Circles);
        }

        public event Action ShakeTheDots;

        /// <summary>
        /// FILLED and WRONG are aliases that share the values of Filled and Wrong.
        /// </summary>
        public enum PinCircleStatus
        {
            Empty,
            Filled,
            Wrong,
            FILLED = Filled,
            WRONG = Wrong
        }


        public string TitleText
        {
            get
            {
                return _titleText;
            }
            set
            {
                SetProperty(ref _titleText, value);
            }
        }

        string _titleText;


        public string ErrorText
        {
            get
            {
                return _errorText;
            }
            set
            {
                SetProperty(ref _errorText, value);
            }
        }

        string _errorText;

        public bool ErrorTextVisible
        {
            get
            {
                return _errorTextVisible;
            }
            set
            {
                // ErrorTextHidden is derived from the same field, so its change is raised here as
                // well.
                SetProperty(ref _errorTextVisible, value);
                RaisePropertyChanged(() => ErrorTextHidden);
            }
        }

        bool _errorTextVisible;

        public bool ErrorTextHidden
        {
            get
            {
                return !_errorTextVisible;
            }
        }

        public bool IsHelpVisible
        {
            get
            {
                return _isHelpVisible;
            }
            set
            {
                SetProperty(ref _isHelpVisible, value);
            }
        }
        bool _isHelpVisible;

        private MvxCommand _forgotPinCommand;
        public ICommand ForgotPinCommand
        {
            get
            {
                // Navigates to the splash screen only when the user confirms the dialog.
                _forgotPinCommand = _forgotPinCommand ?? new MvxCommand(async () =>
                {
                    if (await UserDialogs.ConfirmAsync(TextSource.GetText("ForgotPinText"), null, TextSource.GetText("ForgotPinOk"), TextSource.GetText("ForgotPinCancel")))
                    {
                        NavigateToSplashScreen();
                    }
                });
                return this._forgotPinCommand;
            }
        }

        /// <summary>
        /// Shared by forgot-PIN, the other-device case and the attempt limit. It logs out with
        /// true, turns off the overlay service and then raises OnPinForgot if anyone is subscribed.
        /// </summary>
        private async void NavigateToSplashScreen()
        {
            await Logout(true);
            _pinOverlayService.IsActive = false;
            if (OnPinForgot != null)
            {
                OnPinForgot();
            }
        }

        public event Action OnPinForgot;

        /// <summary>
        /// Reads Nav, which is null until Init has run.
        /// </summary>
        public bool IsOverlay
        {
            get
            {
                return Nav.Mode == PinNavigation.PinViewModelMode.Overlay;
            }
        }
    }
}
