/*
 * Base view model for a screen that converts between a payment amount (MoneySum, kept to 2
 * decimals) and a crypto amount (FundsSum), using BtcRate as payment units per crypto unit. Funds
 * are money divided by rate and money is funds times rate. Each setter updates the other side's
 * backing fields directly, so one edit never bounces back. Rates come from the subclass's
 * GetRatesAsync and are matched on payment and current currency; the remote reserve becomes the
 * maximum allowed value. Init deserializes the navigation's transaction, picks currencies and
 * remote services, then runs Initialize under a semaphore. The rate and balance timers stop and
 * start with background, foreground, freeze and release, each under its own lock.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Linq.Expressions;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using Acr.UserDialogs;
using FennoVex.Core.AL.Abstraction;
using FennoVex.Core.BLL.Abstraction;
using FennoVex.Core.BLL.Abstraction.Models;
using FennoVex.Core.BLL.Abstraction.Timers;
using FennoVex.Core.MvvmCore.Services;
using FennoVex.Core.BLL.Implementation.Services;
using FennoVex.Core.Common;
using FennoVex.ApiShared.DTO;
using FennoVex.Core.BLL.Abstraction.Services;
using FennoVex.Core.BLL.Abstraction.Services.Transfer;
using FennoVex.Core.Common;
using FennoVex.Core.SAL.Abstraction;
using FennoVex.Core.SAL.Abstraction.Exceptions;
using FennoVex.Core.SAL.Abstraction.Sevices;
using FennoVex.Core.SAL.Implementation.Services;
using MvvmCross.Core.Navigation;
using MvvmCross.Core.ViewModels;
using MvvmCross.Platform;
using MvvmCross.Platform.Logging;
using MvvmCross.Plugins.Messenger;
using MvvmCross.Platform.Platform;
using FennoVex.Core.DAL.Abstraction;
using ApiCurrencyCode = FennoVex.ApiShared.CurrencyCode;


namespace FennoVex.Core.MvvmCore
{
    public abstract class AddFundsBaseViewModel : BaseViewModel, IChildView, IMaxValueProvider, IMinValueProvider
    {
        #region Protected fields

        /// <summary>
        /// Duration passed to the success toast in OnRateChanged when a rate change is announced.
        /// </summary>
        protected const int ChangedRateMessageDelayMillis = 2000;
        protected const int _spinnerDelayIntervalMs = 30000;
        /// <summary>
        /// 600000 ms, that is 10 minutes; RunRateTimer passes it to Start on every restart.
        /// </summary>
        protected const int RateTimerIntervalMillis = 600000;

        protected readonly IRatesService _ratesService;
        private ISystemService _systemService;
        protected IUserService _userService;
        private ISystemStatusRemoteService _serverStatusService;
        protected IPinOverlayService _pinOverlayService;
        private IReserveRemoteService _reserveRemoteService;
        private IRemoteServicesFactoryProvider _remoteServicesFactoryProvider;
        protected readonly IAvailablePaymentCurrencyCodesUpdater _availablePaymentCurrencyCodesUpdater;

        /// <summary>
        /// Each timer has its own lock object, so stopping or restarting one never waits on the
        /// other.
        /// </summary>
        protected ITimer _rateTimer;
        protected object _rateTimerLocker;
        protected ITimer _balanceTimer;
        protected object _balanceTimerLocker;

        protected MvxSubscriptionToken _dialogClosedToken;
        protected MvxSubscriptionToken _menuOpenedToken;
        protected MvxCommand<HelpViewModel.HelpPage> _showHelpCommand;

        protected MvxCommand _changeRateCommand;
        protected IMvxCommand _selectCurrentPaymentCurrencyCommand;

        protected readonly IMapper<ApiCurrencyCode, Currency?> _salCurrencyMapper;

        protected ServerStatus _serverStatus = ServerStatus.NoError;

        protected object _locker;
        private readonly IMvxJsonConverter _jsonConverter;

        /// <summary>
        /// Volatile because async continuations in UpdateRate and CheckSystemStatus read it to
        /// decide whether to show dialogs after the screen has closed.
        /// </summary>
        protected volatile bool _isClosed;
        protected bool _dialogIsShown = false;
        protected ITimerFactory _timerFactory;
        /// <summary>
        /// Holds the token of the rate last applied by SetRate; it is set to an empty string when
        /// no rate model matched.
        /// </summary>
        protected string _rateRecencyToken;

        protected bool _isInForeground = false;
        protected bool _isReserveLoading;
        protected bool _isRateLoading;
        protected bool _isSubmitEnabled;
        protected decimal _reserve;
        protected decimal _moneySum;
        protected string _moneySumString;
        protected decimal _fundsSum;
        protected string _fundsSumString;
        protected decimal _btcRate;
        protected IEnumerable<ExchangeRateModel> _rateModels;
        /// <summary>
        /// Currency shown in RateLabel; ChangeRate toggles it between the payment currency and
        /// Currency.Empty, and SetPaymentCurrency resets it.
        /// </summary>
        protected Currency _displayedRatePaymentCurrency;
        protected Currency _currentCurrency;

        protected bool _isAddFunds;
        protected bool _isAdding;
        protected bool _isLoadingTextVisible = false;

        protected bool _isRateFrozen = false;
        /// <summary>
        /// When true, Init reloads currency and add/withdraw mode from saved state; Init sets it to
        /// false when the navigation carries a transaction.
        /// </summary>
        protected bool _isRestoreBankCardViewModelState = false;
        /// <summary>
        /// Run each time the app returns to the foreground while it is non-null;
        /// OnReturnedFromBackground does not clear it.
        /// </summary>
        protected Action _delayedCloseAction;
        #endregion

        protected Func<CancellationToken, Task> UpdateRateFunc;
        protected Func<CancellationToken, Task> UpdateReserveFunc;

        protected IRemoteServicesFactory remoteServicesFactory;
        /// <summary>
        /// Source code taken from the navigation transaction; a non-empty value makes Initialize
        /// try to preselect that payment currency.
        /// </summary>
        protected string _fundNavigationPaymentCurrency;

        /// <summary>
        /// CheckSystemStatus indexes this map for any status other than NoError, so every status
        /// CheckBtcReserve can return besides NoError needs an entry here, or the lookup throws
        /// KeyNotFoundException.
        /// </summary>
        protected readonly Dictionary<ServerStatus, string> ServerStatusErrorMessages = new Dictionary<ServerStatus, string>
        {
            { ServerStatus.CoreApiUnavailable, "CoreApiUnavailable" },
            { ServerStatus.BitcoinReserveActionRequired, "SystemReserveBalanceInsufficient" },
            { ServerStatus.LitecoinReserveActionRequired, "SystemReserveBalanceInsufficient" }
        };

        protected readonly ServerStatus[] BadServerStatesToPerformAddOperation = new ServerStatus[]
        {
            ServerStatus.BitcoinReserveActionRequired,
            ServerStatus.LitecoinReserveActionRequired
        };

        /// <summary>
        /// Stays null until Initialize fills it through InitAvailablePaymentCurrencies.
        /// </summary>
        private Collection<CurrencyInfo> _availablePaymentCurrencies = null;

        /// <summary>
        /// Currency info, transfer service and message generator are kept by the subclasses; the
        /// user service comes with the base parameters and the currency mapper from the container.
        /// </summary>
        protected AddFundsBaseViewModel(ConstructorParameters baseParameters,
            IRemoteServicesFactoryProvider remoteServicesFactoryProvider,
            IRatesService ratesService,
            ICurrencyInfoService currencyInfoService,
            IAvailablePaymentCurrencyCodesUpdater availablePaymentCurrencyCodesUpdater,
            IMvxJsonConverter jsonConverter,
            IPinOverlayService pinOverlayService,
            ITransferService transferService,
            ITransferMessagesGenerator transferMessageGenerator,
            ITimerFactory timerFactory) : base(baseParameters)
        {
            // Each injected dependency is checked for null at construction. The provider is kept
            // both in the field, which is used to build remote services, and in the protected
            // property.
            _remoteServicesFactoryProvider = remoteServicesFactoryProvider ?? throw new ArgumentNullException(nameof(remoteServicesFactoryProvider));
            RemoteServicesFactoryProvider = remoteServicesFactoryProvider;
            _ratesService = ratesService ?? throw new ArgumentNullException(nameof(ratesService));
            _availablePaymentCurrencyCodesUpdater = availablePaymentCurrencyCodesUpdater ?? throw new ArgumentNullException(nameof(availablePaymentCurrencyCodesUpdater));
            _jsonConverter = jsonConverter ?? throw new ArgumentNullException(nameof(jsonConverter));
            _pinOverlayService = pinOverlayService ?? throw new ArgumentNullException(nameof(pinOverlayService));
            _timerFactory = timerFactory ?? throw new ArgumentNullException(nameof(timerFactory));
            // Taken from the base view model; the base constructor has already run, so it is
            // available here.
            _userService = UserService;
            _salCurrencyMapper = Mvx.Resolve<IMapper<ApiCurrencyCode, Currency?>>();

            // The lock objects must exist before any timer method or the ShowHelp command can run.
            _locker = new object();
            _rateTimerLocker = new object();
            _balanceTimerLocker = new object();

            // The tokens are kept so ReleaseResources can unsubscribe; both handlers are delivered
            // on the main thread.
            _dialogClosedToken = Messenger.SubscribeOnMainThread<HelpDialogClosedMessage>(OnHelpClosed);
            _menuOpenedToken = Messenger.SubscribeOnMainThread<MenuOpenedMessage>(OnMenuOpened);
        }

        #region Public properties
        public TransactionInfo TransactionInfo { get; set; }
        protected IRemoteServicesFactoryProvider RemoteServicesFactoryProvider { get; set; }
        protected IRatesService RatesService { get; set; }
        protected IMvxJsonConverter JsonConverter { get; set; }
        protected IPinOverlayService PinOverlayService { get; set; }
        protected ITimerFactory TimerFactory { get; set; }
        #endregion

        /// <summary>
        /// Chooses the remote services factory by currency: the navigation transaction's API
        /// currency when one is present, otherwise CurrentCurrency mapped to its API code. It must
        /// run before CheckSystemStatus or UpdateReserve, which use the two services taken from it.
        /// Init calls it just before Initialize.
        /// </summary>
        protected virtual void InitializeRemoteServices()
        {
            if (TransactionInfo != null)
            {
                remoteServicesFactory = _remoteServicesFactoryProvider.Provide(TransactionInfo.Currency);
            }
            else
            {
                remoteServicesFactory = _remoteServicesFactoryProvider.Provide(_salCurrencyMapper.ToEntity(CurrentCurrency));
            }
            
            _reserveRemoteService = remoteServicesFactory.ReserveRemoteService;
            _serverStatusService = remoteServicesFactory.SystemStatusRemoteService;
        }

        /// <summary>
        /// Reopens the screen after login. The close, dialog and foreground flags are reset
        /// together under _locker, and then the data is reinitialized.
        /// </summary>
        protected override void RestoreViewModelState(LoginMessage obj)
        {
            lock(_locker)
            {
                _isClosed = false;
                _dialogIsShown = false;
                _isInForeground = true;
            }

            // The returned task is not awaited, so the base restore runs as soon as Initialize
            // returns or first yields.
            Initialize();

            base.RestoreViewModelState(obj);
        }

        /// <summary>
        /// Reads the state written by SaveViewModelState. If nothing was saved, the view model
        /// closes itself instead of running with default currency and mode.
        /// </summary>
        protected void RestoreBankCardViewModelState()
        {
            var state = _viewModelStateProvider.RestoreState<FennoVex.Core.AL.Abstraction.BankCardViewModelState>();
            if(state != null)
            {
                _isAddFunds = state.IsAddFunds;
                _currentCurrency = state.CurrentCurrency;
            }
            else
            {
                Close(this); 
            }
        }
        /// <summary>
        /// Stops the timer only if it is running. Passing true also drops the reference, so later
        /// RunRateTimer calls do nothing until another timer is assigned.
        /// </summary>
        protected void StopRateTimer(bool setTimerToNull = false)
        {
            lock (_rateTimerLocker)
            {
                if (_rateTimer != null)
                {
                    if (_rateTimer.IsWorking) _rateTimer.Stop();
                    if (setTimerToNull) _rateTimer = null;
                }
            }
        }
        /// <summary>
        /// Mirrors StopRateTimer for the balance timer, under its own lock.
        /// </summary>
        protected void StopBalanceTimer(bool setTimerToNull = false)
        {
            lock (_balanceTimerLocker)
            {
                if (_balanceTimer != null)
                {
                    if (_balanceTimer.IsWorking) _balanceTimer.Stop();
                    if (setTimerToNull) _balanceTimer = null;
                }
            }
        }

        /// <summary>
        /// Keeps both timer references so RunTimers can restart them later.
        /// </summary>
        protected void StopTimers()
        {
            StopRateTimer();
            StopBalanceTimer();
        }

        protected void RunTimers()
        {
            RunRateTimer();
            RunBalanceTimer();
        }

        /// <summary>
        /// Opening the menu releases the timers and both subscriptions, this menu subscription
        /// included.
        /// </summary>
        protected void OnMenuOpened(MenuOpenedMessage msg)
        {
            ReleaseResources();
        }

        /// <summary>
        /// Asks the system status service for reserve flags and maps them for the current currency.
        /// The result is stored even when the alert is suppressed because the screen is closed or
        /// the pin overlay is active.
        /// </summary>
        protected async Task CheckSystemStatus()
        {
            var status = await _serverStatusService.IsServerAvaliable();

            // The status is re-evaluated on every check, so a restored reserve clears the alert.
            _serverStatus = CheckBtcReserve(status);

            if(_serverStatus != ServerStatus.NoError && !_isClosed)
            {
                var message = TextSource.GetText(ServerStatusErrorMessages[_serverStatus]);

                if (!_pinOverlayService.IsActive)
                {
                    await UserDialogs.AlertAsync(message);
                }
            }
        }

        /// <summary>
        /// Reads the "btcReserve" or "ltcReserve" flag for the current currency; a missing key
        /// throws KeyNotFoundException. Currencies other than BTC and LTC give NoError. Example:
        /// CurrentCurrency BTC with status["btcReserve"] false returns
        /// BitcoinReserveActionRequired.
        /// </summary>
        protected ServerStatus CheckBtcReserve(Dictionary<string, bool> status)
        {
            switch (CurrentCurrency)
            {
                case Currency.BTC:
                    if (!status["btcReserve"])
                    {
                        return ServerStatus.BitcoinReserveActionRequired;
                    }
                    return ServerStatus.NoError;
                case Currency.LTC:
                    if (!status["ltcReserve"])
                    {
                        return ServerStatus.BitcoinReserveActionRequired;
                    }
                    return ServerStatus.NoError;
                default:
                    return ServerStatus.NoError;
            }
        }
        /// <summary>
        /// Sets the frozen flag before stopping, so the background and foreground handlers leave
        /// the timers alone until UnfreezeTimers runs.
        /// </summary>
        protected void FreezeTimers()
        {
            IsRateFrozen = true;
            StopTimers();
        }

        /// <summary>
        /// Clears the flag and restarts both timers from a full interval.
        /// </summary>
        protected void UnfreezeTimers()
        {
            IsRateFrozen = false;
            RunTimers();
        }
        protected void OnHelpClosed(HelpDialogClosedMessage obj)
        {
            _dialogIsShown = false;
        }

        /// <summary>
        /// With a model, the subclass checks the recency token before anything is stored, and the
        /// rate is rounded to 8 places, for example 0.123456789 becomes 0.12345679. Without a model
        /// the rate becomes zero, the token empty and the funds text is cleared. Assigning BtcRate
        /// then recomputes FundsSum from MoneySum once money text exists.
        /// </summary>
        protected void SetRate(ExchangeRateModel rateModel)
        {
            decimal rate;
            if (rateModel != null)
            {
                CheckRecencyTokenIsNotEmpty(rateModel.RecencyToken);
                rate = Math.Round(rateModel.Rate, 8);
                _rateRecencyToken = rateModel.RecencyToken;
            }
            else
            {
                rate = decimal.Zero;
                _rateRecencyToken = string.Empty;
                _fundsSumString = string.Empty;
            }

            BtcRate = rate;
        }

        /// <summary>
        /// Subclasses supply the rate list for a payment currency; UpdateRate stores it in
        /// RateModels, which also refreshes RateLabel.
        /// </summary>
        protected abstract Task<IEnumerable<ExchangeRateModel>> GetRatesAsync(Currency currency);

        protected abstract void CheckRecencyTokenIsNotEmpty(string RecencyToken);

        /// <summary>
        /// The fixed currency, when given, overrides the current payment currency for both the
        /// fetch and the lookup. The model taken is the one that converts CurrentCurrency into the
        /// payment currency. The loading flag is cleared in finally whatever happens.
        /// </summary>
        protected async Task UpdateRate(CancellationToken ct, Currency? fixedCurrency = null)
        {
            try
            {
                IsRateLoading = true;
                var paymentCurrency = fixedCurrency ?? CurrentPaymentCurrency; 
                RateModels = await GetRatesAsync(paymentCurrency);
                var rateModel = GetRateModel(paymentCurrency, CurrentCurrency);
                SetRate(rateModel);
            }
            catch (RemoteSyncException exception)
            {
                // A sync failure is shown to the user only while the screen is open and the pin
                // overlay is hidden; otherwise it is just registered.
                if (!_isClosed && !_pinOverlayService.IsActive)
                {
                    ExceptionHandle(exception, true);
                }
                else
                {
                    ReportService.RegisterException(exception);
                }
            }
            catch (Exception ex)
            {
                // Any other failure goes to ExceptionHandle with false, and the previous rate
                // stays in place.
                ExceptionHandle(ex, false);
            }
            finally
            {
                IsRateLoading = false;
            }
        }

        public bool IsAdding
        {
            get { return _isAdding; }
            set
            {
                _isAdding = value;
                RaisePropertyChanged(() => IsAdding);
            }
        }

        /// <summary>
        /// Returns the first model whose To is inputCurrency and whose From is outputCurrency.
        /// Callers pass the payment currency first and the crypto currency second.
        /// </summary>
        protected ExchangeRateModel GetRateModel(Currency inputCurrency, Currency outputCurrency)
        {
            // While RateModels is still null this returns null. Null entries in the sequence are
            // skipped.
            return RateModels?.FirstOrDefault(r => r != null && r.To == inputCurrency && r.From == outputCurrency);
        }

        /// <summary>
        /// The fetched value goes through the Reserve setter, which restarts validation. On failure
        /// the previous reserve stays and the error goes to ExceptionHandle.
        /// </summary>
        protected async Task UpdateReserve()
        {
            try
            {
                IsReserveLoading = true;
                Reserve = await _reserveRemoteService.GetReserve();
            }
            catch (Exception e)
            {
                ExceptionHandle(e, false);
            }
            finally
            {
                IsReserveLoading = false;
            }
        }

        /// <summary>
        /// Restarts the rate timer from zero, stopping it first if it is running. It does nothing
        /// after the timer was dropped by StopRateTimer(true).
        /// </summary>
        protected void RunRateTimer()
        {
            lock(_rateTimerLocker)
            {
                if (_rateTimer != null)
                {
                    if (_rateTimer.IsWorking) _rateTimer.Stop();
                    _rateTimer.Start(RateTimerIntervalMillis);
                }
            }
        }

        /// <summary>
        /// Same restart pattern as RunRateTimer, with the interval given as a literal rather than a
        /// named constant.
        /// </summary>
        protected void RunBalanceTimer()
        {
            lock(_balanceTimerLocker)
            {
                if (_balanceTimer != null)
                {
                    if (_balanceTimer.IsWorking) _balanceTimer.Stop();
                    _balanceTimer.Start(20000);
                }
            }
        }

        /// <summary>
        /// Returns the screen to idle after an operation. Unfreezing also restarts both timers.
        /// </summary>
        protected void ToggleFlagsToFalse()
        {
            _dialogIsShown = false;
            IsLoading = false;
            IsAdding = false;
            UnfreezeTimers();
        }

        /// <summary>
        /// The submit button follows the latest validation result only.
        /// </summary>
        protected override void OnAsyncValidationFinished(bool isSuccessValidation)
        {
            IsSubmitEnabled = isSuccessValidation;
        }

        /// <summary>
        /// Init calls are serialized by the semaphore, which is released in finally. The order
        /// matters: the transaction is read first, then saved state, then remote services, which
        /// need the chosen currency, and last Initialize. A deserialization failure is only
        /// reported, and setup continues with whatever was set before it.
        /// </summary>
        public async void Init(FundNavigation nav)
        {
            await initalizationSemaphore.WaitAsync();
            try
            {
                if (!string.IsNullOrEmpty(nav.TransactionInfo))
                {
                    try
                    {
                        TransactionInfo = _jsonConverter.DeserializeObject<TransactionInfo>(nav.TransactionInfo);

                        // An API currency the mapper cannot turn into a model falls back to BTC.
                        CurrentCurrency = _salCurrencyMapper.ToModel(TransactionInfo.Currency) ?? Currency.BTC;
                        IsAddFunds = TransactionInfo.TransactionType == TransactionType.Deposit;

                        // Переопределяем свойство с учетом идентификатора, полученного из сущности транзакции.
                        _fundNavigationPaymentCurrency = TransactionInfo.SourceCode;
                        // A navigation transaction takes priority, so saved bank card state is not
                        // restored over it.
                        _isRestoreBankCardViewModelState = false;
                    }
                    catch (Exception exc)
                    {
                        ReportService.RegisterException(exc);
                    }
                }
                if(_isRestoreBankCardViewModelState)
                {
                    RestoreBankCardViewModelState();
                }

                InitializeRemoteServices();

                await Initialize();
            }
            finally
            {
                initalizationSemaphore.Release();
            }
        }

        public virtual async Task Initialize()
        {
            // Заполняем список доступных валют.
            InitAvailablePaymentCurrencies();

            // Если доступны данные навигации, устанавливаем выбранную валюту.
            if (!string.IsNullOrEmpty(_fundNavigationPaymentCurrency))
            {
                var fundNavigationPaymentCurrencyInfo = CurrencyInfoService.GetCurrencyInfo(TransactionInfo.SourceCode);
                // The cast to object makes this a reference comparison, so the currency is
                // preselected only if GetCurrencyInfo returns the same instance the available list
                // holds.
                var isFundNavigationPaymentCurrencyAvailable = 
                    AvailablePaymentCurrencies.FirstOrDefault(x => (object)x == (object)fundNavigationPaymentCurrencyInfo) != null;
                if(isFundNavigationPaymentCurrencyAvailable)
                {
                    CurrentPaymentCurrency = fundNavigationPaymentCurrencyInfo.CurrencyType;
                }
            } 

            // Prefills from the transaction. Setting MoneySumString parses the text and recomputes
            // FundsSum. Listeners get the amount in N2 form, and then the formatting hook runs
            // with the current focus state.
            if (TransactionInfo != null)
            {
                MoneySumString = TransactionInfo.SourceAmount.ToString();
                MoneySumStringUpdated?.Invoke(TransactionInfo.SourceAmount.ToString("N2"));
                FormatMoneySumStringAction?.Invoke(MoneySumHasFocus);
            }

            // The list and selection properties do not raise change notifications themselves, so
            // bindings are refreshed here.
            RaisePropertyChanged(nameof(AvailablePaymentCurrencies));
            RaisePropertyChanged(nameof(SelectedPaymentCurrency));

        }

        #region Public properties

        public bool IsReserveLoading
        {
            get { return _isReserveLoading; }
            set
            {
                _isReserveLoading = value;
                RaisePropertyChanged(() => IsReserveLoading);
            }
        }

        public bool IsRateLoading
        {
            get { return _isRateLoading; }
            set
            {
                _isRateLoading = value;
                RaisePropertyChanged(() => IsRateLoading);
            }
        }

        #endregion Public properties

        /// <summary>
        /// Both timers are stopped and dropped, so later RunTimers calls do nothing. The tokens are
        /// set to null after unsubscribing, so a second call skips Unsubscribe.
        /// </summary>
        public override void ReleaseResources()
        {
            base.ReleaseResources();
            StopRateTimer(true);
            StopBalanceTimer(true);
            if (_dialogClosedToken != null)
            {
                Messenger.Unsubscribe<HelpDialogClosedMessage>(_dialogClosedToken);
            }

            if (_menuOpenedToken != null)
            {
                Messenger.Unsubscribe<MenuOpenedMessage>(_menuOpenedToken);
            }

            _dialogClosedToken = null;
            _menuOpenedToken = null;

        }

        public bool IsAddFunds
        {
            get => _isAddFunds;
            set
            {
                _isAddFunds = value;
                RaisePropertyChanged(() => IsAddFunds);
            }
        }

        public bool IsSubmitEnabled
        {
            get => _isSubmitEnabled;
            set
            {
                _isSubmitEnabled = value;
                RaisePropertyChanged(() => IsSubmitEnabled);
            }
        }

        /// <summary>
        /// Also serves as the upper bound through GetMaxValue, which is why validation restarts on
        /// every change.
        /// </summary>
        public decimal Reserve
        {
            get { return _reserve; }
            set
            {
                _reserve = value;
                RaisePropertyChanged(() => Reserve);
                RestartGeneralAsyncValidation();
            }
        }

        /// <summary>
        /// Lower bound for validation, read from settings on each call.
        /// </summary>
        public virtual decimal GetMinPurchaseAmount()
        {
            return _settingsService.MinFiatPurchaseSum;
        }

        public virtual decimal GetMaxValue()
        {
            return Reserve;
        }

        protected void SetSmallSpinnersOn()
        {
            IsRateLoading = true;
            IsReserveLoading = true;
        }

        /// <summary>
        /// The stored value is rounded to 2 places, but UpdateFundsSum gets the unrounded input.
        /// For example, 10.005 is stored as 10.00 under banker's rounding, while funds are computed
        /// from 10.005.
        /// </summary>
        public decimal MoneySum
        {
            get { return _moneySum; }
            set
            {
                _moneySum = Math.Round(value, 2);
                RaisePropertyChanged(() => MoneySum);
                RestartGeneralAsyncValidation();
                UpdateFundsSum(value);
            }
        }

        /// <summary>
        /// The text is stored first, then parsed, so MoneySum and FundsSum follow every edit.
        /// </summary>
        public virtual string MoneySumString
        {
            get { return _moneySumString; }
            set
            {
                SetProperty(ref _moneySumString, value);
                SetMoneySumString(value);
            }
        }

        public virtual string HintSum
        {
            get { return TextSource.GetText("Sum") ?? ""; }
        }

        /// <summary>
        /// Commas become dots and spaces are removed before an invariant-culture parse, so "1
        /// 234,5" is read as 1234.5. Any text that fails to parse sets the sum to zero. Because
        /// group commas also turn into dots, "1,234.50" becomes "1.234.50", fails and gives zero.
        /// </summary>
        protected void SetMoneySumString(string moneySumStringValue)
        {
            if (decimal.TryParse(moneySumStringValue.Replace(',', '.').Replace(" ", string.Empty),
                                   System.Globalization.NumberStyles.Currency, System.Globalization.CultureInfo.InvariantCulture, out decimal value))
            {
                MoneySum = value;
            }
            else
            {
                MoneySum = decimal.Zero;
            }
        }

        /// <summary>
        /// Rounded to the crypto precision constant; UpdateMoneySum gets the unrounded value.
        /// </summary>
        public decimal FundsSum
        {
            get { return _fundsSum; }
            set
            {
                _fundsSum = Math.Round(value, Constants.CryptoCurrency_DigitsAfterDecimalPoint);
                RaisePropertyChanged(() => FundsSum);
                RestartGeneralAsyncValidation();
                UpdateMoneySum(value);
            }
        }

        public virtual string FundsSumString
        {
            get { return _fundsSumString; }
            set
            {
                SetProperty(ref _fundsSumString, value);
                SetBtcSumString(value);
            }
        }

        /// <summary>
        /// Same parsing rules as SetMoneySumString, applied to the crypto amount.
        /// </summary>
        protected void SetBtcSumString(string btcSumStringValue)
        {
            if (decimal.TryParse(btcSumStringValue.Replace(',', '.').Replace(" ", string.Empty),
                                 System.Globalization.NumberStyles.Currency, System.Globalization.CultureInfo.InvariantCulture, out decimal value))
            {
                FundsSum = value;
            }
            else
            {
                FundsSum = decimal.Zero;
            }
        }

        /// <summary>
        /// Raises no change notification. It recomputes funds only once money text exists, so the
        /// first rate load does not fill the funds field by itself.
        /// </summary>
        public decimal BtcRate
        {
            get { return _btcRate; }
            set {
                _btcRate = value;
                if(MoneySumString != null)
                {
                    UpdateFundsSum(MoneySum);
                }
            }
        }

        public event Action<string> MoneySumStringUpdated;

        /// <summary>
        /// Writes the backing fields directly instead of the FundsSum setter, which would call
        /// UpdateMoneySum and loop. A rate below 1e-10 in magnitude counts as missing and gives
        /// zero funds. Example: money 1000 at rate 2500000 gives 0.0004, rounded to the crypto
        /// digits. Zero or negative funds leave the text empty.
        /// </summary>
        public virtual void UpdateFundsSum(decimal value)
        {
            if (Math.Abs(BtcRate) < 0.0000000001m)
            {
                _fundsSum = decimal.Zero;
            }
            else
            {
                _fundsSum = Math.Round(value / BtcRate, Constants.CryptoCurrency_DigitsAfterDecimalPoint);
            }
            if(_fundsSum > 0)
            {
                _fundsSumString = _fundsSum.ToString();
            }
            else
            {
                _fundsSumString = string.Empty;
            }
            RaisePropertyChanged(() => FundsSum);
            RaisePropertyChanged(() => FundsSumString);
            RestartGeneralAsyncValidation();
        }

        /// <summary>
        /// Uses fields directly for the same reason as UpdateFundsSum. Example: 0.002 times rate
        /// 2500000 gives 5000.00. The text is emptied only when both values are zero, so with a
        /// zero rate and a nonzero crypto amount it shows "0". The event is raised on the main
        /// thread.
        /// </summary>
        public virtual void UpdateMoneySum(decimal btcSum)
        {
            _moneySum = Math.Round(btcSum * BtcRate, 2);
            if(_moneySum == 0 && btcSum == 0)
            {
                _moneySumString = string.Empty;
            }
            else
            {
                _moneySumString = _moneySum.ToString();
                FormatMoneySumStringAction?.Invoke(MoneySumHasFocus);
            }
            RaisePropertyChanged(() => MoneySum);
            RaisePropertyChanged(() => MoneySumString);
            InvokeOnMainThread(() => MoneySumStringUpdated?.Invoke(MoneySumString));
            RestartGeneralAsyncValidation();
        }

        /// <summary>
        /// The check and set of _dialogIsShown happen under _locker, so repeated taps open one help
        /// page. The flag is cleared by HelpDialogClosedMessage or by CloseHelp.
        /// </summary>
        public ICommand ShowHelp => _showHelpCommand = _showHelpCommand ??
                                                       new MvxCommand<HelpViewModel.HelpPage>((param) =>
                                                       {
                                                           lock (_locker)
                                                           {
                                                               if (_dialogIsShown)
                                                                   return;

                                                               _dialogIsShown = true;
                                                           }

                                                           ShowViewModel<HelpViewModel>(new HelpViewModel.Nav() { Type = param });
                                                       });

        public void CloseHelp()
        {
            _dialogIsShown = false;
        }

        /// <summary>
        /// Created on first access and reused afterwards.
        /// </summary>
        public IMvxCommand SelectCurrentPaymentCurrencyCommand
        {
            get
            {
                return _selectCurrentPaymentCurrencyCommand = _selectCurrentPaymentCurrencyCommand ??
                                                              new MvxCommand<CurrencyInfo>(OnSelectCurrentPaymentCurrencyCommand);
            }
        }

        public event EventHandler PaymentCurrencyChanged;
        
        /// <summary>
        /// Stores the new currency, which reapplies the cached rate, then notifies listeners.
        /// </summary>
        protected void OnSelectCurrentPaymentCurrencyCommand(CurrencyInfo paymentCurrencyInfo)
        {
            CurrentPaymentCurrency = paymentCurrencyInfo.CurrencyType;
            PaymentCurrencyChanged?.Invoke(this, EventArgs.Empty);
        }

        public ICommand ChangeRateCommand => _changeRateCommand = _changeRateCommand ??
                                             new MvxCommand(ChangeRate);

        /// <summary>
        /// Toggles the rate label between the payment currency and Currency.Empty, whose lookup
        /// falls back to the "RateNA" text. It does nothing while no payment currency is set.
        /// </summary>
        private void ChangeRate()
        {
            if (CurrentPaymentCurrency == Currency.Empty) return;
            if (_displayedRatePaymentCurrency == Currency.Empty)
                _displayedRatePaymentCurrency = CurrentPaymentCurrency;
            else
                _displayedRatePaymentCurrency = Currency.Empty;

            RaisePropertyChanged(() => RateLabel);
        }

        /// <summary>
        /// Timers restart only when not frozen. A pending close runs even if the timers stay
        /// stopped.
        /// </summary>
        public void OnReturnedFromBackground()
        {
            _isInForeground = true;
            if (!IsRateFrozen)
            {
                RunTimers();
            }

            _delayedCloseAction?.Invoke();
        }

        /// <summary>
        /// Timers are left as they are while frozen, so FreezeTimers and UnfreezeTimers keep
        /// control of them.
        /// </summary>
        public void OnMovedToBackground()
        {
            _isInForeground = false;
            if (!IsRateFrozen)
            {
                StopTimers();
            }

        }

        /// <summary>
        /// RateLabel is derived from these models, so it is notified together with them.
        /// </summary>
        public IEnumerable<ExchangeRateModel> RateModels
        {
            get { return _rateModels; }
            set
            {
                _rateModels = value;
                RaisePropertyChanged(() => RateModels);
                RaisePropertyChanged(() => RateLabel);
            }
        }

        /// <summary>
        /// Formats "1 {crypto} = {rate} {payment}" from the cached models. A missing model is
        /// registered as an exception every time the getter runs, and the label falls back to the
        /// "RateNA" text. Example: with BTC and RUB the label reads "1 BTC = &lt;rate in N2&gt;
        /// RUB".
        /// </summary>
        public string RateLabel
        {
            get
            {
                var exchangeRate = GetRateModel(_displayedRatePaymentCurrency, CurrentCurrency);
                var rateString = string.Empty;
                if (exchangeRate == null)
                {
                    var exception = new ArgumentNullException(nameof(exchangeRate));
                    ReportService.RegisterException(exception);
                }
                else
                {
                    rateString = Utils.RemoveRedundantCommas(exchangeRate.Rate.ToString("N2"));
                }

                if (!string.IsNullOrEmpty(rateString.Trim()))
                {
                    return string.Format("1 {0} = {1} {2}", CurrentCurrency, rateString, _displayedRatePaymentCurrency);
                }

                return TextSource.GetText("RateNA");
            }
        }

        public bool IsRateFrozen
        {
            get { return _isRateFrozen; }
            set
            {
                _isRateFrozen = value;
                RaisePropertyChanged(() => IsRateFrozen);
            }
        }

        public bool IsLoadingTextVisible
        {
            get { return _isLoadingTextVisible; }
            set
            {
                _isLoadingTextVisible = value;
                RaisePropertyChanged(() => IsLoadingTextVisible);
            }
        }

        /// <summary>
        /// Shows a success toast with the "RateChanged" text; it does not change any stored rate.
        /// </summary>
        public void OnRateChanged(RateChangedMessage obj)
        {
            UserDialogs.ShowSuccess(TextSource.GetText("RateChanged"), ChangedRateMessageDelayMillis);
        }

        public Currency CurrentPaymentCurrency
        {
            get
            {
                // A bank card screen with a percent fee always reports Rubble, whatever the settings
                // hold.
                if (this is BankCardViewModel viewModel && viewModel.IsPercentFee)
                {
                    return Currency.RUB;
                }

                return _settingsService.CurrentPaymentCurrency;
            }
            // SetPaymentCurrency runs before the change notification, so the rate and label are
            // already updated when listeners react.
            set
            {
                // The selection is stored in the settings service, so it persists across screens
                // that read it.
                _settingsService.CurrentPaymentCurrency = value;
                SetPaymentCurrency();

                RaisePropertyChanged(() => CurrentPaymentCurrency);
            }
        }

        /// <summary>
        /// Derived on each read from CurrentPaymentCurrency; setting it goes through that property.
        /// </summary>
        public CurrencyInfo SelectedPaymentCurrency
        {
            get => CurrencyInfoService.GetCurrencyInfo(CurrentPaymentCurrency);
            set
            {
                CurrentPaymentCurrency = value.CurrencyType;
                RaisePropertyChanged(() => SelectedPaymentCurrency);
            }
        }

        /// <summary>
        /// Resets the label to the new payment currency, which undoes a ChangeRate toggle. It
        /// reapplies the matching rate from cached models without fetching, and does nothing while
        /// no models are loaded.
        /// </summary>
        protected virtual void SetPaymentCurrency()
        {
            _displayedRatePaymentCurrency = CurrentPaymentCurrency;
            RaisePropertyChanged(() => RateLabel);

            if (RateModels != null)
            {
                var rateModel = GetRateModel(_displayedRatePaymentCurrency, CurrentCurrency);
                SetRate(rateModel);
            }
        }

        /// <summary>
        /// Raises no change notification; callers that need bindings updated must raise it
        /// themselves.
        /// </summary>
        public Currency CurrentCurrency
        {
            get => _currentCurrency;
            set
            {
                _currentCurrency = value;
            }
        }

        /// <summary>
        /// The setter does not notify; Initialize raises the change after filling the list.
        /// </summary>
        public Collection<CurrencyInfo> AvailablePaymentCurrencies
        {
            get => _availablePaymentCurrencies;
            set => _availablePaymentCurrencies = value;
        }

        /// <summary>
        /// Проинициализировать список доступных валют для пополнения кошелька.
        /// </summary>
        private void InitAvailablePaymentCurrencies()
        {
            // Distinct removes duplicates using CurrencyInfo's own equality before the observable
            // list is built.
            AvailablePaymentCurrencies = 
                new ObservableCollection<CurrencyInfo>(CurrencyInfoService.GetAvailablePaymentCurrencies().Distinct());
        }

        /// <summary>
        /// Saves only the crypto currency and add/withdraw mode; RestoreBankCardViewModelState
        /// reads back the same pair.
        /// </summary>
        public override void SaveViewModelState()
        {
            FennoVex.Core.AL.Abstraction.BankCardViewModelState state = new FennoVex.Core.AL.Abstraction.BankCardViewModelState
            {
                CurrentCurrency = CurrentCurrency,
                IsAddFunds = IsAddFunds
            };
            _viewModelStateProvider.SaveState(state);
        }

        /// <summary>
        /// Set by the view; it is invoked with the current focus state after money amounts change.
        /// </summary>
        public Action<bool> FormatMoneySumStringAction { get; set; }

        /// <summary>
        /// Removes group separators while the field is focused and adds them back when it is not.
        /// It writes the field directly, so the text is not reparsed and MoneySum stays unchanged.
        /// </summary>
        public void FormatMoneySumString(bool hasFocus)
        {
            if (hasFocus)
                _moneySumString = Utils.RemoveMoneySumSplittingIntoGroups(_moneySumString);
            else
                _moneySumString = Utils.SplitMoneySumIntoGroups(_moneySumString);

            RaisePropertyChanged(() => MoneySumString);
        }

        /// <summary>
        /// Passed to FormatMoneySumStringAction to pick grouped or plain formatting.
        /// </summary>
        public bool MoneySumHasFocus { get; set; }
    }
}
