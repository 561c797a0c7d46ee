/*
 * Drives phone-number verification. Init, guarded by a semaphore shared with ReleaseResources,
 * loads any already verified number, the SMS settings and the country list, then picks a country
 * and hooks up the timer. Editing the number normalizes it, detects its country in the background
 * and restarts validation; a successful result enables sending while no code is awaited.
 * Requesting a code sends it and starts a 59-second countdown. A code typed in or delivered
 * through a settings change is verified as soon as it reaches the configured length, and success
 * stores the number and, in registration mode, resets navigation to the root screen.
 */
using System;
using FennoVex.Core.AL.Abstraction;
using FennoVex.Core.BLL.Abstraction;
using FennoVex.Core.BLL.Abstraction.Models;
using FennoVex.Core.BLL.Abstraction.Services;
using FennoVex.Core.BLL.Abstraction.Services.Countries;
using FennoVex.Core.MvvmCore;
using FennoVex.Core.SAL.Abstraction.Exceptions;
using MvvmCore.Helpers.PhoneNumber;
using MvvmCore.ViewModels.Messages;
using MvvmCore.ViewModels.Validation.Validators;
using MvvmCross.Core.Navigation;
using MvvmCross.Core.ViewModels;
using System.Linq;
using System.Threading.Tasks;
using System.Threading;
using System.Globalization;
using System.Collections.ObjectModel;

namespace MvvmCore.ViewModels.VerificationPhoneNumber
{
    public class AddPhoneViewModel : BaseViewModel
    {
        protected readonly IVerificationService _phoneNumberVerificationService;
        protected readonly IPhoneNumberFormatter _phoneNumberFormatter;
        protected readonly IPhoneNumberCodeValidator _phoneNumberCodeValidator;
        protected readonly ICountryService _countryService;
        protected readonly INativeTimer _verificationTimer;
        protected readonly ISystemService _systemService;
        private IUserService _userService;

        protected IMvxCommand _requestCodeCommand;
        protected IMvxCommand _skipCommand;
        protected IMvxCommand _selectedCountryCommand;
        protected PhoneNumberVerificationSettings _phoneNumberVerificationSettings;

        /// <summary>
        /// Starts empty so the prefix check in OnSelectedCountry works before any number is
        /// entered.
        /// </summary>
        protected string _phoneNumber = "";
        protected string _smsCode;
        protected string _requestCodeButtonTitle;
        protected TimeSpan _verificationCodeTimeLeft;
        /// <summary>
        /// Set by OnMovedToBackground and read by RestoreVerificationTimer to subtract the time
        /// spent away.
        /// </summary>
        protected DateTime _movingTimeInBackground;
        protected bool _isCodeWaiting;
        protected bool _isSendCodeEnabled;
        protected bool _isPhoneNumberVerified;
        protected bool _isReturnedFromBackground;
        protected Country _selectedCountry;
        protected Collection<Country> _countries;

        /// <summary>
        /// When true, OpenRootView clears the navigation stack and shows RootViewModel. Otherwise,
        /// skipping and successful verification do not navigate.
        /// </summary>
        public bool IsRegistration { get; set; }
        public AddPhoneViewModel(
            BaseViewModel.ConstructorParameters baseParameters,
            INativeTimer resendingTimer,
            ICountryService countryService,
            IUserService userService,
            ISystemService systemService,
            IPhoneNumberFormatter phoneNumberFormatter,
            IPhoneNumberCodeValidator phoneNumberCodeValidator,
            IVerificationService phoneVerificationService) : base(baseParameters)
        {
            _verificationTimer = resendingTimer ?? throw new ArgumentNullException(nameof(resendingTimer));
            _phoneNumberVerificationService = phoneVerificationService ?? throw new ArgumentNullException(nameof(phoneVerificationService));
            _phoneNumberFormatter = phoneNumberFormatter ?? throw new ArgumentNullException(nameof(phoneNumberFormatter));
            _phoneNumberCodeValidator = phoneNumberCodeValidator ?? throw new ArgumentNullException(nameof(phoneNumberCodeValidator));
            _countryService = countryService ?? throw new ArgumentNullException(nameof(countryService));
            _systemService = systemService ?? throw new ArgumentNullException(nameof(systemService));
            _userService = userService ?? throw new ArgumentNullException(nameof(userService));
        }

        /// <summary>
        /// Holds initalizationSemaphore for the whole of Initialize, so ReleaseResources, which
        /// waits on the same semaphore, cannot run in the middle of it.
        /// </summary>
        public async Task Init()
        {
            await initalizationSemaphore.WaitAsync();
            try
            {
                await Initialize();
            }
            finally
            {
                initalizationSemaphore.Release();
            }
        }

        private void StopVerificationTimer()
        {
            if (_verificationTimer != null)
                _verificationTimer.Stop();
        }

        /// <summary>
        /// Returns to the state before a code was requested. Clearing SmsCode through its setter
        /// does not start verification, because an empty code does not match a non-zero configured
        /// length.
        /// </summary>
        private void CancelEnteringSmsCode()
        {
            IsCodeWaiting = false;
            IsSendCodeEnabled = true;
            SmsCode = string.Empty;
        }

        protected void RestoreVerificationTimer()
        {
            // Example: with 40 seconds left and 15 spent in the background, 25 remain and ticks
            // resume from there.
            TimeSpan offset = DateTime.Now - _movingTimeInBackground;
            VerificationCodeTimeLeft -= offset;
            _verificationTimer.Start(TimeSpan.FromSeconds(1), 0);
        }

        protected void FinishWaitingSmsCode()
        {
            // The expiry notice appears only if a code was still awaited, so a wait that already
            // finished or was cancelled ends quietly.
            if (IsCodeWaiting)
            {
                ShowInfo(TextSource.GetText("SmsCodeExpired"));
            }
            IsCodeWaiting = false;
            IsSendCodeEnabled = true;
        }

        /// <summary>
        /// Runs as the body of RequestCodeCommand with no caller awaiting it, so all failures are
        /// handled inside.
        /// </summary>
        protected async void RequestCodeAsync()
        {
            try
            {
                var phoneNumberE164Format = await FormatToE164Async(PhoneNumber);
                // One handler however often a code is requested; ReleaseResources removes it.
                _settingsService.SettingsChanged -= OnSettingsChanged;
                _settingsService.SettingsChanged += OnSettingsChanged;
                // The service gets the E.164 number without its leading plus sign, via
                // Substring(1): "+15551234567" becomes "15551234567".
                await _phoneNumberVerificationService.SendCodeAsync(phoneNumberE164Format.Substring(1));
                // The waiting state is entered only after the send succeeds, so a failed send
                // leaves the send button as it was.
                IsCodeWaiting = true;
                IsSendCodeEnabled = false;
                // With 59 seconds and one-second ticks, the display counts down to zero and the
                // wait ends on the tick after that.
                VerificationCodeTimeLeft = TimeSpan.FromSeconds(59);
                _verificationTimer.Start(TimeSpan.FromSeconds(1), 0);
                // After the first request, the button offers a new code instead.
                RequestCodeButtonTitle = TextSource.GetText("SendNewCodeButton");
            }
            catch (TooOftenException)
            {
                ShowMessage(TextSource.GetText("TooOften"), TextSource.Global.GetText("Ok"));
            }
            catch (Exception ex)
            {
                ExceptionHandle(ex);
            }
        }

        protected void OpenRootView()
        {
            if (IsRegistration)
            {
                ClearStackAndShowViewModel<RootViewModel>();
            }
        }

        protected void VerifySmsCode()
        {
            // Verification starts once the code has exactly the length from the settings loaded in
            // Initialize. It runs on the thread pool so the SmsCode setter returns at once.
            if (_smsCode?.Length == _phoneNumberVerificationSettings.SmsCodeLength)
            {
                Task.Run(() => VerifyAsync());
            }
        }

        public event EventHandler CountryWasSelected;

        /// <summary>
        /// While the number is not verified, a number that does not start with the chosen country's
        /// phone code is replaced by that code alone, and one that already starts with it is kept.
        /// The field is written directly, so the setter's normalization, country detection and
        /// revalidation are skipped.
        /// </summary>
        protected void OnSelectedCountry(Country country)
        {
            SelectedCountry = country;
            if (!IsPhoneNumberVerified)
            {
                if (_phoneNumber.IndexOf(country.PhoneCode) != 0)
                {
                    _phoneNumber = country.PhoneCode;
                    RaisePropertyChanged(() => PhoneNumber);
                }
            }
            // Raised whether or not the number changed.
            CountryWasSelected?.Invoke(this, EventArgs.Empty);
        }

        private void OnSettingsChanged(object sender, EventArgs e)
        {
            // Any settings change re-reads the stored SMS code, and the SmsCode setter then
            // verifies it if its length matches.
            OnSmsRetrieved();
        }

        public void OnSmsRetrieved()
        {
            SmsCode = _settingsService.VerificationSmsCode;
        }

        protected async Task SetVerifiedPhoneNumber()
        {
            // The stored number has no plus sign, so one is added before formatting it for
            // display. Both assignments go through the PhoneNumber setter.
            string phoneNumber = _userService.GetPhoneNumber();
            if (!string.IsNullOrWhiteSpace(phoneNumber))
            {
                PhoneNumber =  "+" + phoneNumber;
                PhoneNumber = await FormatToInternationalAsync(PhoneNumber);
                IsPhoneNumberVerified = true;
            }
        }

        /// <summary>
        /// The order matters. The verified number decides how the country is chosen, and the
        /// settings must be loaded before any SMS code can be checked against their length.
        /// </summary>
        protected async Task Initialize()
        {
            try
            {
                IsLoading = true;
                RequestCodeButtonTitle = TextSource.GetText("SendCodeButton");
                
                await SetVerifiedPhoneNumber();

                _phoneNumberFormatter.Init();

                _phoneNumberVerificationSettings = await _phoneNumberVerificationService.RetrieveSettingsAsync();

                Countries = new Collection<Country>(await _countryService.GetCountriesAsync());

                if (!IsPhoneNumberVerified)
                {
                    // The device's region code is turned into an English country name. RegionInfo
                    // throws on an unknown code, which the catch below handles.
                    var countryName = new RegionInfo(_systemService.GetCountryCode())?.EnglishName;
                    // The lookup uses a Country carrying only the name, so the match depends on
                    // Country's equality. With no match the first country is chosen; an empty list
                    // leaves no country selected and the number unchanged.
                    var countryIndex = Countries.IndexOf(new Country { Name = countryName });
                    if (Countries.Count > 0)
                    {
                        if (countryIndex > -1)
                        {
                            SelectedCountry = Countries[countryIndex];
                        }
                        else
                        {
                            SelectedCountry = Countries[0];
                        }
                        _phoneNumber = SelectedCountry.PhoneCode;
                        RaisePropertyChanged(() => PhoneNumber);
                    }
                }
                else
                {
                    // A number that is already verified decides the country itself.
                    SelectedCountry = await _phoneNumberCodeValidator.GetCountryFromPhoneAsync(PhoneNumber);
                }
                // Subscribed on each Initialize call. Each tick moves the countdown on by one
                // step.
                _verificationTimer.Tick += async (sender, e) =>
                {
                    await OnVerificationCodeTimerTickAsync(e.CancellationToken);
                };
            }
            catch (Exception ex)
            {
                ExceptionHandle(ex);
            }
            finally
            {
                IsLoading = false;
            }
        }

        protected async Task OnVerificationCodeTimerTickAsync(CancellationToken cancellationToken)
        {
            if(cancellationToken.IsCancellationRequested)
            {
                return;
            }

            // Example: with 1 second left, the value becomes 0 and is shown. With 0 left, it
            // becomes minus one second, so the timer stops and the wait ends.
            var secondsLeft = VerificationCodeTimeLeft - TimeSpan.FromSeconds(1);
            if (secondsLeft.Seconds < 0)
            {
                _verificationTimer.Stop();
                FinishWaitingSmsCode();
            }
            else
            {
                VerificationCodeTimeLeft = secondsLeft;
            }
        }

        protected override void OnAsyncValidationFinished(bool isSuccessValidation)
        {
            base.OnAsyncValidationFinished(isSuccessValidation);
            // While a code is awaited, the countdown alone controls the send button, and
            // validation results are ignored until the wait ends.
            if (!IsCodeWaiting)
            {
                IsSendCodeEnabled = isSuccessValidation;
            }
        }

        public void OnReturnedFromBackground()
        {
            RestoreVerificationTimer();
        }

        public void OnMovedToBackground()
        {
            // The timer is stopped while the app is away. OnReturnedFromBackground subtracts the
            // elapsed time and restarts it.
            _movingTimeInBackground = DateTime.Now;
            _verificationTimer.Stop();
            _isReturnedFromBackground = true;
        }

        /// <summary>
        /// Called from VerifySmsCode on a background task. IsLoading is cleared on every path.
        /// </summary>
        public async Task VerifyAsync()
        {
            try
            {
                IsLoading = true;
                var phoneNumberFormat = await _phoneNumberFormatter.FormatToE164Async(PhoneNumber);
                // Uses the same E.164 form without the plus sign as when the code was sent.
                await _phoneNumberVerificationService.VerifyCodeAsync(phoneNumberFormat.Substring(1), SmsCode);
                IsPhoneNumberVerified = true;
                // Stores the number without its plus sign, the form SetVerifiedPhoneNumber expects
                // on the next load.
                _userService.SetPhoneNumber(phoneNumberFormat.Substring(1));
                IsCodeWaiting = false;
                IsLoading = false;
                OpenRootView();
            }
            catch (PhoneNumberVerificationCodeAttemptsExceededException ex)
            {
                IsLoading = false;
                ExceptionHandle(ex);
                // Too many wrong attempts reset the screen so a new code can be requested. Other
                // errors leave the wait and the countdown running.
                CancelEnteringSmsCode();
            }
            catch (Exception ex)
            {
                IsLoading = false;
                ExceptionHandle(ex);
            }
        }
        /// <summary>
        /// Commands are created on first read and then reused.
        /// </summary>
        public IMvxCommand RequestCodeCommand => _requestCodeCommand ?? (_requestCodeCommand = new MvxCommand(RequestCodeAsync));
        public IMvxCommand SelectedCountryCommand => _selectedCountryCommand ?? (_selectedCountryCommand = new MvxCommand<Country>(OnSelectedCountry));

        #region Expose support methods from _phoneNumberFormatter

        protected async Task<string> FormatToE164Async(string phoneNumber)
        {
            return await _phoneNumberFormatter.FormatToE164Async(phoneNumber);
        }

        protected async Task<string> FormatToInternationalAsync(string phoneNumber)
        {
            return await _phoneNumberFormatter.FormatToInternationalAsync(phoneNumber);
        }
        #endregion
        #region Properties
        public TimeSpan VerificationCodeTimeLeft
        {
            get => _verificationCodeTimeLeft;
            set
            {
                _verificationCodeTimeLeft = value;
                RaisePropertyChanged(() => VerificationCodeTimeLeft);
            }
        }

        public IMvxCommand SkipCommand => _skipCommand ?? (_skipCommand = new MvxCommand(OpenRootView));

        /// <summary>
        /// A focused field shows E.164 for editing, and an unfocused field shows the international
        /// display form. Each result goes back through the PhoneNumber setter.
        /// </summary>
        public async Task FormatPhoneNumber(bool hasFocus)
        {
                if (hasFocus)
                {
                    PhoneNumber = await FormatToE164Async(PhoneNumber);
                }
                else
                {
                    PhoneNumber = await FormatToInternationalAsync(PhoneNumber);
                }
        }

        public bool IsCodeWaiting
        {
            get => _isCodeWaiting;
            set
            {
                _isCodeWaiting = value;
                RaisePropertyChanged(() => IsCodeWaiting);
            }
        }

        /// <summary>
        /// Validators run by priority: the empty check, then the format check, then the
        /// asynchronous phone-code check started by RestartGeneralAsyncValidation.
        /// </summary>
        [Validator(typeof(EmptyStringValidator), Priority = 0)]
        [Validator(typeof(PhoneNumberValidator), Priority = 1)]
        [Validator(typeof(PhoneNumberCodeAsyncValidator), Priority = 2)]
        public string PhoneNumber
        {
            get => _phoneNumber;
            set
            {
                value = _phoneNumberCodeValidator.NormalizePlusChars(value);
                _phoneNumber = value;
                // Country detection is fire-and-forget on the thread pool, so SelectedCountry can
                // change after the setter has returned. Only a parsable number with a known
                // country replaces the selection, and errors go to ExceptionHandle.
                Task.Run(async () =>
                {
                    try
                    {
                        if (await _phoneNumberCodeValidator.TryParsePhoneNumberAsync(_phoneNumber))
                        {
                            var country = await _phoneNumberCodeValidator.GetCountryFromPhoneAsync(_phoneNumber);
                            if (country != null)
                            {
                                SelectedCountry = country;
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        ExceptionHandle(ex);
                    }
                });
                RaisePropertyChanged(() => PhoneNumber);
                // The validation result arrives later through OnAsyncValidationFinished.
                RestartGeneralAsyncValidation();
            }
        }

        public string SmsCode
        {
            get => _smsCode;
            set
            {
                _smsCode = value;
                // Verification is checked before the change notice is raised.
                VerifySmsCode();
                RaisePropertyChanged(() => SmsCode);
            }
        }

        public Country SelectedCountry
        {
            get => _selectedCountry;
            set
            {
                _selectedCountry = value;
                RaisePropertyChanged(() => SelectedCountry);
            }
        }

        public Collection<Country> Countries
        {
            get => _countries;
            set
            {
                _countries = value;
                RaisePropertyChanged(() => Countries);
            }
        }

        public bool IsSendCodeEnabled
        {
            get => _isSendCodeEnabled;
            set
            {
                _isSendCodeEnabled = value;
                RaisePropertyChanged(() => IsSendCodeEnabled);
            }
        }

        public bool IsPhoneNumberVerified
        {
            get => _isPhoneNumberVerified;
            set
            {
                _isPhoneNumberVerified = value;
                RaisePropertyChanged(() => IsPhoneNumberVerified);
            }
        }

        public string RequestCodeButtonTitle
        {
            get => _requestCodeButtonTitle;
            set
            {
                _requestCodeButtonTitle = value;
                RaisePropertyChanged(() => RequestCodeButtonTitle);
            }
        }
        public string SkipText => TextSource.GetText("SkipText");
        public string PhoneLabelText => TextSource.GetText("Phone");
        public string CodeHint => TextSource.GetText("CodeHint");
        public string TimerHint => TextSource.GetText("TimerHint");
        public string SkipButtonTitle => TextSource.GetText("Skip");
        /// <summary>
        /// Waits on the same semaphore as Init, so cleanup does not overlap a running Init. It
        /// stops the countdown and removes the settings handler added by RequestCodeAsync.
        /// </summary>
        public override async void ReleaseResources() 
        {
            await initalizationSemaphore.WaitAsync();
            try
            {
                base.ReleaseResources();                
                StopVerificationTimer();
                _settingsService.SettingsChanged -= OnSettingsChanged;
            }
            finally
            {
                initalizationSemaphore.Release();
            }
        }
        #endregion
    }
}
