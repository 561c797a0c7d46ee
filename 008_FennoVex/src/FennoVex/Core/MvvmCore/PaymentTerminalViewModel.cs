/*
 * Drives a top-up screen for a payment terminal. Init sets the working currency to the app's
 * crypto currency, and Initialize then reads that currency to refresh settings and fetch the
 * personal code. If the terminal is disabled, Initialize shows an alert and closes the screen.
 * Otherwise it builds the hint and location link, loads the user's personal code and starts a rate
 * timer. The _isClosed flag, guarded by _locker, is shared with ReleaseResources so the timer is
 * not started once release has marked the screen closed. The commands copy the code to the
 * clipboard and switch the displayed rate between BTC and RUB.
 */
using FennoVex.ApiShared;
using FennoVex.Core.BLL.Abstraction;
using FennoVex.Core.BLL.Abstraction.Models;
using FennoVex.Core.BLL.Abstraction.Services;
using FennoVex.Core.BLL.Abstraction.Services.Transfer;
using FennoVex.Core.BLL.Abstraction.Timers;
using FennoVex.Core.Common;
using FennoVex.Core.SAL.Abstraction;
using FennoVex.Core.AL.Abstraction;
using FennoVex.Core.BLL.Abstraction;
using FennoVex.Core.MvvmCore.Services;
using MvvmCross.Core.ViewModels;
using MvvmCross.Platform.Platform;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;

namespace FennoVex.Core.MvvmCore
{
    public class PaymentTerminalViewModel : AddFundsBaseViewModel
    {
        #region fields
        private IPaymentTerminalService _paymentTerminalService;
        private IClipboardService _clipboardService;

        readonly IPaymentTerminalSettingsUpdater _paymentTerminalSettingsUpdater;
        readonly ISettingUpdater _commonSettingUpdater;

        /// <summary>
        /// Rebuilt on every UpdateSettings call and kept only as that call's argument.
        /// </summary>
        IEnumerable<ISettingUpdater> _settingUpdatersList;

        string _personalCode;
        string _hint;
        string _paymentTerminalLocationUrl;

        MvxCommand _copyCodeCommand;
        #endregion

        /// <summary>
        /// Only the four services stored here are null-checked in this class. The rest are passed
        /// straight to the base class.
        /// </summary>
        public PaymentTerminalViewModel(ConstructorParameters baseParameters, IRemoteServicesFactoryProvider remoteServicesFactoryProvider, IPaymentTerminalService paymentTerminalService, IClipboardService clipboardService,
          IRatesService ratesService, ICurrencyInfoService currencyInfoService, IAvailablePaymentCurrencyCodesUpdater availablePaymentCurrencyCodesUpdater, 
          ISystemService systemService, IUserService userService, IMvxJsonConverter jsonConverter, IPinOverlayService pinOverlayService, 
          ITransferService transferService
, ITransferMessagesGenerator transferMessageGenerator, ITimerFactory timerFactory, IMapper<CurrencyCode, Currency?> salCurrencyMapper, 
          IAcquirerErrorsSettingsUpdater acquirerErrorsSettingsUpdater, IPaymentTerminalSettingsUpdater paymentTerminalSettingsUpdater,
          ISettingUpdater commonSettingUpdater) : base(baseParameters, remoteServicesFactoryProvider, ratesService, currencyInfoService, availablePaymentCurrencyCodesUpdater, jsonConverter,pinOverlayService, transferService, transferMessageGenerator, timerFactory)
        {
            _paymentTerminalService = paymentTerminalService ?? throw new ArgumentNullException(nameof(paymentTerminalService));
            _clipboardService = clipboardService ?? throw new ArgumentNullException(nameof(clipboardService));

            _paymentTerminalSettingsUpdater = paymentTerminalSettingsUpdater ?? throw new ArgumentNullException(nameof(paymentTerminalSettingsUpdater));
            _commonSettingUpdater = commonSettingUpdater ?? throw new ArgumentNullException(nameof(commonSettingUpdater));
        }

        #region Methods

        public async Task Init()
        {
            CurrentCurrency = CurrentAppCryptoCurrency;
        }

        /// <summary>
        /// IsLoading is cleared in the finally block, so it resets after an early return or an
        /// exception too.
        /// </summary>
        public async override Task Initialize()
        {
            try
            {
                IsLoading = true;
                IsLoadingTextVisible = false;
                SetSmallSpinnersOn();

                // Settings are updated before base.Initialize and before the settings checks that
                // follow, which read the updated values.
                await UpdateSettings();

                await base.Initialize();

                // When the terminal is disabled, the user gets an alert and the screen closes
                // before any code, hint or timer is set up.
                if (!_settingsService.PaymentTerminalIsEnabled)
                {
                    await UserDialogs.AlertAsync(new Acr.UserDialogs.AlertConfig { Message = TextSource.GetText("NotIsEnabled"), OkText = TextSource.Global.GetText("Ok") });
                    Close(this);
                    return;
                }

                // The rate starts out shown in RUB, and ChangeRate switches it.
                _displayedRatePaymentCurrency = Currency.RUB;

                PaymentTerminalLocationUrl = _settingsService.PaymentTerminalLocationUrl;
                // A maximum of 0 adds no limit text. With a maximum of 15000, the "HintMaxSum"
                // format receives 15000 and the result is appended to the "Hint" text.
                var sum = _settingsService.PaymentTerminalMaxSum == 0 ? "" : string.Format(TextSource.GetText("HintMaxSum"), _settingsService.PaymentTerminalMaxSum);
                Hint = TextSource.GetText("Hint") + sum;

                await InitCode();

                // ReleaseResources sets _isClosed under this same lock. Checking it here means no
                // timer is created after release has already run.
                lock (_locker)
                {
                    if (_isClosed)
                        return;

                    // The lambda reads _displayedRatePaymentCurrency each time it runs, so a
                    // ChangeRate takes effect on the next timer tick.
                    UpdateRateFunc = async ct => await UpdateRate(ct, _displayedRatePaymentCurrency);
                    _rateTimer = _timerFactory.CreateTimer(UpdateRateFunc);
                    RunRateTimer();
                }
            }
            catch (Exception ex)
            {
                // Errors are shown to the user only while the screen is open and the PIN overlay
                // is inactive. In every other case they are only reported.
                if (!_isClosed && !_pinOverlayService.IsActive)
                    ExceptionHandle(ex);
                else
                    ReportService.RegisterException(ex);
            }
            finally
            {
                IsLoading = false;
            }
        }

        protected override void CheckRecencyTokenIsNotEmpty(string RecencyToken)
        {
            //INFO: we don't need any recency token check for the kiosk
        }

        /// <summary>
        /// Rates come from the terminal-specific rates call for the given currency.
        /// </summary>
        protected override async Task<IEnumerable<ExchangeRateModel>> GetRatesAsync(Currency _currency)
        {
            return await _ratesService.GetPaymentTerminalRatesAsync(_currency);
        }

        async Task UpdateSettings()
        {
            // The updaters run in this order: common, terminal, then available payment currency
            // codes. They are refreshed for CurrentCurrency.
            _settingUpdatersList = new List<ISettingUpdater> { _commonSettingUpdater, _paymentTerminalSettingsUpdater, 
                _availablePaymentCurrencyCodesUpdater};

            await _settingsService.UpdateSettingsAsync(CurrentCurrency, _settingUpdatersList);
        }

        /// <summary>
        /// The raw text is stored and raises its change notification first, and only then is it
        /// passed to SetMoneySumString.
        /// </summary>
        public override string MoneySumString
        {
            get => _moneySumString;
            set
            {
                SetProperty(ref _moneySumString, value);

                SetMoneySumString(value);
            }
        }

        async Task InitCode()
        {
            // The code depends on the currency, so it is fetched after Init has set
            // CurrentCurrency.
            PersonalCode = await _paymentTerminalService.GetPersonalCodeAsync(CurrentCurrency);
        }

        public string PersonalCode
        {
            get { return _personalCode; }
            set { _personalCode = value; RaisePropertyChanged(() => PersonalCode); }
        }

        public string PaymentTerminalLocationUrl
        {
            get => _paymentTerminalLocationUrl;
            set
            {
                _paymentTerminalLocationUrl = value;
                RaisePropertyChanged(() => PaymentTerminalLocationUrl);
                // PaymentTerminalLocationUrlVisible is computed from this field, so it is notified
                // alongside it.
                RaisePropertyChanged(() => PaymentTerminalLocationUrlVisible);
            }
        }

        /// <summary>
        /// A null or empty URL hides the location link.
        /// </summary>
        public bool PaymentTerminalLocationUrlVisible => !(string.IsNullOrEmpty(_paymentTerminalLocationUrl));

        public string Hint
        {
            get { return _hint; }
            set { _hint = value; RaisePropertyChanged(() => Hint); }
        }

        /// <summary>
        /// This is async void, so callers do not wait for it. It first waits on
        /// initalizationSemaphore and releases it in finally, even if the base release throws.
        /// </summary>
        public async override void ReleaseResources()
        {
            await initalizationSemaphore.WaitAsync();
            try
            {
                lock (_locker)
                {
                    _isClosed = true;
                }
                base.ReleaseResources();
            }
            finally
            {
                initalizationSemaphore.Release();
            }
        }
        #endregion

        #region Commands

        public MvxCommand CopyCodeCommand => _copyCodeCommand ?? (_copyCodeCommand = new MvxCommand(CopyCode));

        /// <summary>
        /// Reuses the _changeRateCommand field inherited from the base class.
        /// </summary>
        public ICommand ChangeRateCommand => _changeRateCommand ?? (_changeRateCommand =
            new MvxCommand(ChangeRate));

        void ChangeRate()
        {
            // Only the crypto (BTC) and the fiat (RUB) side are toggled. Any other value stays as it is.
            switch (_displayedRatePaymentCurrency)
            {
                case Currency.BTC:
                    _displayedRatePaymentCurrency = Currency.RUB;
                    break;
                case Currency.RUB:
                    _displayedRatePaymentCurrency = Currency.BTC;
                    break;
            }
            // Only the label is refreshed right away. Rates for the new currency arrive on the
            // next tick of the timer.
            RaisePropertyChanged(() => RateLabel);
        }

        /// <summary>
        /// The info message appears only after the copy completes. If the copy throws, the message
        /// is not shown.
        /// </summary>
        private async void CopyCode()
        {
            await _clipboardService.CopyToClipboard(PersonalCode);
            ShowInfo(TextSource.GetText("PersonalCodeIsCopied"));
        }
        #endregion  
    }
}
