/*
 * Runs one bank-card screen that either pays money from a card into the account or withdraws
 * account funds to a card; IsAddFunds chooses the mode. Initialize refreshes settings, checks
 * system status and sets amount limits. It then starts rate and reserve timers for adding, or
 * loads the balance for withdrawing, and loads a percent fee when CurrentCurrency is RUB.
 * PerformTransferFunds checks the limits and calls AddFunds or WithdrawFiatCurrency. AddFunds
 * hands a TransferModel to the transfer service with callbacks that publish
 * TransactionFinishedMessage, which OnTransactionFinished turns into a success screen, a retry
 * prompt or an alert. The _dialogIsShown flag, taken under _locker, keeps the transfer and
 * card-fill flows from starting twice at once.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using Acr.UserDialogs;
using FennoVex.ApiShared;
using FennoVex.ApiShared.DTO;
using FennoVex.Core.BLL.Abstraction;
using FennoVex.Core.BLL.Abstraction.Models;
using FennoVex.Core.BLL.Abstraction.Services;
using FennoVex.Core.BLL.Abstraction.Services.BankCards;
using FennoVex.Core.BLL.Abstraction.Services.Transfer;
using FennoVex.Core.MvvmCore.ViewModels.Navigation;
using FennoVex.Core.SAL.Abstraction;
using FennoVex.Core.SAL.Abstraction.Exceptions;
using FennoVex.Core.SAL.Abstraction.Sevices;
using FennoVex.Core.AL.Abstraction;
using FennoVex.Core.AL.Abstraction.Dto;
using FennoVex.Core.BLL.Abstraction;
using FennoVex.Core.BLL.Abstraction.Models;
using FennoVex.Core.BLL.Abstraction.Timers;
using FennoVex.Core.BLL.Implementation;
using FennoVex.Core.Common;
using FennoVex.Core.MvvmCore.Messages;
using FennoVex.Core.MvvmCore.Services;
using FennoVex.Core.MvvmCore.Timers;
using FennoVex.Core.SAL.Implementation.Exceptions;
using global::MvvmCore.ViewModels.Funds;
using global::MvvmCore.ViewModels.Navigation;
using MvvmCross.Core.ViewModels;
using MvvmCross.Plugins.Messenger;
using MvvmCross.Platform.Platform;
using PhoneNumbers;
using Currency = FennoVex.Core.BLL.Abstraction.Models.Currency;
using AlCurrency = FennoVex.Core.AL.Abstraction.Dto.Currency;

namespace FennoVex.Core.MvvmCore
{
    /// <summary>
    /// Besides the screen logic, the class answers fee and purchase-limit queries through
    /// IFeeValueProvider and IMaxPurchaseAmountProvider, via GetFeeValue, GetFeeType,
    /// GetMaxPurchaseAmount and GetCurrency.
    /// </summary>
    public class BankCardViewModel : AddFundsBaseViewModel, IFeeValueProvider, IMaxPurchaseAmountProvider
    {
        private const int _balanceTimerIntervalMs = 30 * 1000; //30sec

        private ITransferService _transferService;
        /// <summary>
        /// Fee cache for the current currency. InitializeRemoteServices sets it,
        /// UpdateFeeFromServerAsync writes to it and UpdateFeeFromStorage reads from it.
        /// </summary>
        private IFeeProvider _feeProvider;
        private IALFactoryProvider _aLFactoryProvider;
        private IMapper<AlCurrency, Currency> _alCurrencyMapper;
        /// <summary>
        /// Set in InitializeRemoteServices and used by WithdrawFiatCurrency to send the withdrawal.
        /// </summary>
        private IFundsSendingRemoteService _sendFundsRemoteService;
        private readonly IFeeService _feeService;
        private ICurrencyNamesService _currencyNamesService;
        /// <summary>
        /// Set in InitializeRemoteServices and used by UpdateBalanceIternal to load the balance
        /// shown in withdraw mode.
        /// </summary>
        private IBalanceRemoteService _balanceRemoteService;
        /// <summary>
        /// Initialized during add-funds setup. CheckCardHolderNecessity asks it whether a card
        /// number belongs to the bank and what the default holder value is.
        /// </summary>
        private readonly IQiwiBankCardService _qiwiBankCardService;

        private IPaymentCurrencySettingsProxy _paymentCurrencySettingsProxy;
        
        /// <summary>
        /// Starts true so the holder field stays editable until CheckCardHolderNecessity locks it
        /// for a card of the bank.
        /// </summary>
        private bool _cardHolderFieldEnabled = true;

        /// <summary>
        /// The constructor subscribes and stores these tokens, and ReleaseResources uses them to
        /// unsubscribe. The MvvmCross messenger keeps subscriptions weakly by default, so the
        /// tokens must stay referenced for the handlers to keep firing.
        /// </summary>
        private MvxSubscriptionToken _3dSecureViewModelClosedToken, _transactionFinishedToken;
        /// <summary>
        /// Commands below are created lazily on first read of their properties and then reused.
        /// </summary>
        private MvxCommand _fillCredicardInfoCommand;
        private MvxCommand<bool> _performTransferFundsCommand;
        private MvxCommand<IAnalyticsLogger> _setFacebookAnalyticsLoggerCommand;


        private ITransferMessagesGenerator _transferMessageGenerator;
        private readonly IAcquirerErrorsSettingsUpdater _acquirerErrorsSettingsUpdater;
        private readonly ISettingUpdater _commonSettingUpdater;
        /// <summary>
        /// Rebuilt on every UpdateSettings call from the three setting updaters.
        /// </summary>
        private IEnumerable<ISettingUpdater> _settingUpdatersList;
        /// <summary>
        /// Set only through SetFacebookAnalyticsLoggerCommand. OnTransferCompleted uses it without
        /// a null check; any exception there is caught around the TransferCompleted invocation.
        /// </summary>
        private IAnalyticsLogger _facebookAnalyticsLogger;
        public event Action AfterCreditCardFilled;
        public event Action UseAllFundsChange;
        public event EventHandler<TransferCompletedEventArgs> TransferCompleted;

        /// <summary>
        /// True from OnRedirect until On3DSecureViewModelClosed. While it is true, a decline or
        /// error defers unfreezing the timers until the 3-D Secure page is closed.
        /// </summary>
        bool _isOn3DSecureView;

        string _cardNumber;
        string _cardHolder;
        string _validTill;
        string _cvv;
        /// <summary>
        /// Fee amount in money terms; FeeValue holds the rate as a fraction.
        /// </summary>
        decimal _fee;
        bool _rememberCreditcard;
        FeeModel _feeModel;
        /// <summary>
        /// Set after a successful server fee fetch.
        /// </summary>
        bool _isFeeUpdatedFromServer;
        /// <summary>
        /// Filled by InitCurrencyName, which runs only in percent-fee mode. It is used in FeeString
        /// and in the withdrawal confirmation text.
        /// </summary>
        string _currencyName;
        /// <summary>
        /// The model last handed to the transfer service by AddFunds. PurchaseFeedback reads its
        /// card number, so AddFunds must have run first.
        /// </summary>
        private TransferModel transferModel;

        /// <summary>
        /// Checks the dependencies it stores and subscribes on the main thread to
        /// transaction-finished and 3-D Secure-closed messages. The handlers change bound
        /// properties and show dialogs. Setting FeeValue to zero runs the percent sum and fee
        /// recalculation once through its setter.
        /// </summary>
        public BankCardViewModel(BaseViewModel.ConstructorParameters baseParameters,
                                 IRemoteServicesFactoryProvider remoteServicesFactoryProvider,
                                 IPaymentCurrencySettingsProxy paymentCurrencySettingsProxy,
                                 IRatesService ratesService,
                                 ICurrencyInfoService currencyInfoService,
                                 IAvailablePaymentCurrencyCodesUpdater availablePaymentCurrencyCodesUpdater,
                                 ISystemService systemService,
                                 IUserService userService,
                                 IALFactoryProvider aLFactoryProvider,
                                 IMapper<AlCurrency, Currency> alCurrencyMapper,                                
                                 ICurrencyNamesService currencyNamesService,
                                 IFeeService feeService,
                                 IMvxJsonConverter jsonConverter,
                                 IPinOverlayService pinOverlayService,
                                 ITransferService transferService,
                                 ITransferMessagesGenerator transferMessageGenerator,
                                 ITimerFactory timerFactory,
                                 IMapper<FennoVex.ApiShared.CurrencyCode, Currency?> salCurrencyMapper,
                                 IAcquirerErrorsSettingsUpdater acquirerErrorsSettingsUpdater,
                                 ISettingUpdater commonSettingUpdater,
                                 IQiwiBankCardService qiwiBankCardService) : 
            base(baseParameters,  remoteServicesFactoryProvider,
                                  ratesService,
                                  currencyInfoService,
                                  availablePaymentCurrencyCodesUpdater,
                                  jsonConverter,
                                  pinOverlayService,
                                  transferService,
                                  transferMessageGenerator,
                                  timerFactory)
        {
            _transferService = transferService ?? throw new ArgumentNullException(nameof(transferService));
            _aLFactoryProvider = aLFactoryProvider ?? throw new ArgumentNullException(nameof(aLFactoryProvider));
            _alCurrencyMapper = alCurrencyMapper ?? throw new ArgumentNullException(nameof(alCurrencyMapper));
            _transferService = transferService ?? throw new ArgumentNullException(nameof(transferService));
            _transferMessageGenerator = transferMessageGenerator ?? throw new ArgumentNullException(nameof(transferMessageGenerator));

            _currencyNamesService = currencyNamesService ?? throw new ArgumentNullException(nameof(currencyNamesService));
            _feeService = feeService ?? throw new ArgumentNullException(nameof(feeService));
            _qiwiBankCardService = qiwiBankCardService ?? throw new ArgumentNullException(nameof(qiwiBankCardService));

            FeeValue = decimal.Zero;
            _transferMessageGenerator = transferMessageGenerator ?? throw new ArgumentNullException(nameof(transferMessageGenerator));
            _transactionFinishedToken = Messenger.SubscribeOnMainThread<TransactionFinishedMessage>(OnTransactionFinished);
            _3dSecureViewModelClosedToken = Messenger.SubscribeOnMainThread<DDDSecureViewModelStopMessage>(On3DSecureViewModelClosed);
            _acquirerErrorsSettingsUpdater = acquirerErrorsSettingsUpdater ?? throw new ArgumentNullException(nameof(acquirerErrorsSettingsUpdater));
            _commonSettingUpdater = commonSettingUpdater ?? throw new ArgumentNullException(nameof(commonSettingUpdater));
            _paymentCurrencySettingsProxy = paymentCurrencySettingsProxy ?? throw new ArgumentNullException(nameof(paymentCurrencySettingsProxy));

            // Assumes state restoration by default. Init clears this only when a fresh,
            // initialized navigation object arrives.
            _isRestoreBankCardViewModelState = true;
        }

        /// <summary>
        /// Called with navigation parameters. Mode and currency are copied only when nav is
        /// non-null and marked initialized; a null nav keeps the defaults and leaves state
        /// restoration on.
        /// </summary>
        public async Task Init(BankCardNavigation nav) //Threading task not required
        {
            if (nav?.IsInitializated == true)
            {
                IsAddFunds = nav.IsAddFunds;
                CurrentCurrency = nav.CurrentCurrency;
                _isRestoreBankCardViewModelState = false;
            }
        }

        /// <summary>
        /// The base call runs first so remoteServicesFactory is ready. CurrentCurrency must already
        /// be set, because the fee provider is resolved for it after mapping it to the AL currency
        /// type.
        /// </summary>
        protected override void InitializeRemoteServices()
        {
            base.InitializeRemoteServices();
            this._balanceRemoteService = this.remoteServicesFactory.BalanceRemoteService;
            var aLCurrency = _aLFactoryProvider.Provide(_alCurrencyMapper.ToEntity(CurrentCurrency));
            _feeProvider = aLCurrency.FeeProvider;
            this._sendFundsRemoteService = remoteServicesFactory.FundsSendingRemoteService;
        }

        protected async override Task<IEnumerable<ExchangeRateModel>> GetRatesAsync(Currency currency)
        {
            return await _ratesService.GetRatesAsync(currency, false);
        }

        /// <summary>
        /// Clears both loading flags before the alert; the alert's action closes the screen.
        /// </summary>
        void CloseWithAlert()
        {
            IsLoading = IsLoadingTextVisible = false;
            ShowMessageAboutFinishAdd();
        }

        void ShowMessageAboutFinishAdd()
        {
            // Picks the verification-incomplete text while a verification transfer is in progress,
            // otherwise the success text.
            string message = _transferService.IsVerificationInProcess ? TextSource.Global.GetText("VerificationIsNotComplited", string.Empty) : TextSource.GetText("SuccessfulAddition");
            var alertConfig = new AlertConfig
            {
                OnAction = () =>
                {
                    this.Close(this);
                },
                Message = message,
            };
            UserDialogs.Alert(alertConfig);
        }

        /// <summary>
        /// Captures the current transaction id, waits ScheduleClosingIntervalMs, then builds a
        /// close action. When the screen is in the foreground the action runs at once; otherwise it
        /// stays in _delayedCloseAction.
        /// </summary>
        void ScheduleClosing()
        {
            var currentTransactionGuid = _transferService.LastTransactionGuid;
            Task.Delay(_transferService.ScheduleClosingIntervalMs).ContinueWith((arg) =>
            {
                _delayedCloseAction = () =>
                {
                    // A newer transaction id means another transfer has started, and hidden
                    // loading text means another path already finished. Either way the action does
                    // nothing.
                    if (_transferService.LastTransactionGuid == currentTransactionGuid && IsLoadingTextVisible == true)
                    {
                        // if transaction still runnig, stop it and close. Otherwise, another thread is closing this VM
                        if (_transferService.IsTransactionInProcess) _transferService.StopTransfer();
                        CloseWithAlert();
                    }
                };

                if (_isInForeground)
                {
                    _delayedCloseAction.Invoke();
                    _delayedCloseAction = null;
                }
            });
        }

        /// <summary>
        /// Clears the 3-D Secure flag and shows the loading text again if a transfer is still being
        /// added. The one-shot handlers registered by AddUnfreezeTimersOnReturnFrom3DSecure run
        /// last.
        /// </summary>
        void On3DSecureViewModelClosed(DDDSecureViewModelStopMessage message)
        {
            _isOn3DSecureView = false;
            if (IsAdding) IsLoadingTextVisible = true;
            if (message.IsUserFinishedTransactionProcess)// user closed dddsecure view by hand
            {
                // When the user closed the page by hand, the result may still arrive. Closing is
                // scheduled so the transfer service has ScheduleClosingIntervalMs to report it
                // first.
                ScheduleClosing();
            }
            else
            {
                CloseWithAlert(); // transfer service has called close operation, so assuming we must provide alert for user
            }

            this.On3dSecureViewModelClosedAction?.Invoke();
        }

        /// <summary>
        /// Multicast delegate of one-shot handlers, each of which removes itself after running.
        /// </summary>
        private Action On3dSecureViewModelClosedAction;

        /// <summary>
        /// Puts the whole balance into the sum field. Any spaces the grouping helper inserts are
        /// stripped, so the field gets a plain number; with Balance 1234.5 the field becomes
        /// "1234.5". Subscribers are notified on the main thread only if any exist.
        /// </summary>
        async void AddAll()
        {
            MoneySumString = Utils.SplitMoneySumIntoGroups(Balance.ToString()).Replace(" ", string.Empty);

            if (UseAllFundsChange != null)
                InvokeOnMainThread(() => UseAllFundsChange?.Invoke());
        }

        /// <summary>
        /// Prefixes the verification-failed text only when a verification transfer failed and
        /// another attempt is allowed. With verification true and isNextAttemptAvailable false, the
        /// message is returned unchanged.
        /// </summary>
        string CreateFailedMessage(bool isVerificationInProcess, string message, bool isNextAttemptAvailable = true)
        {
            if (isVerificationInProcess && isNextAttemptAvailable)
                return TextSource.GetText("VerificationFailed") + message;
            else
                return message;
        }

        /// <summary>
        /// After the base picks the payment currency, the min and max bounds are recomputed for
        /// that currency and validation is rerun so they take effect.
        /// </summary>
        protected override void SetPaymentCurrency()
        {
            base.SetPaymentCurrency();

            this.MaxValueForTransaction = this.GetMaxPurchaseAmount();
            MinimalValueForTransaction = this.GetMinPurchaseAmount();

            RestartGeneralAsyncValidation();
        }

        /// <summary>
        /// The explicit cast accepts a null Args but throws for any other type. The session carries
        /// the card number from the last transferModel and a one-item error list with the decline
        /// code, or an empty list when there is no status.
        /// </summary>
        async Task PurchaseFeedback(TransactionFinishedMessage message)
        {
            var transferStatus = (DeclinedTransferStatusModel)message.Args;
            var transferSession = new TransferSession
            {
                CardId = transferModel.CardNumber
            };

            if (transferStatus != null)
            {
                transferSession.Errors = new List<string>()
                {
                    transferStatus.ErrorCode.ToString()
                };
            }
            else
            {
                transferSession.Errors = new List<string>();
            }
            await _transferService.PurchaseFeedback(transferSession, transferModel);
        }

        /// <summary>
        /// async void message handler. The whole body sits in a try block so failures reach
        /// ExceptionHandle instead of escaping. The transfer is stopped before any branch so no
        /// further callbacks act on it.
        /// </summary>
        async void OnTransactionFinished(TransactionFinishedMessage message)
        {
            try
            {
                string dialogMessage = string.Empty;

                // Defaults to true, meaning a retry prompt. It becomes false only for certain
                // acquirer declines, which then get a plain alert.
                bool isServerCalledWithout3DSecure = true;
                _transferService.StopTransfer();

                bool showDialog = false;
                switch (message.Status)
                {
                    case TransactionFinishedMessage.TransactionStatus.Approved:
                        if (_transferService.IsVerificationInProcess)
                        {
                            // A finished verification step starts the real transfer with
                            // isAfterVerification true, which skips the reserve check and the
                            // confirmation in AddFunds. OnApproved has already cleared
                            // _dialogIsShown, so the re-entry guard lets this call through.
                            PerformTransferFunds(true);
                        }
                        else
                        {
                            try
                            {
                                var successTransferNavigation = new SuccessTransferNavigation()
                                {
                                    Amount = this.FundsSumString,
                                    CurrencyName = this._currentCurrency.ToString(),
                                };

                                // Inner try, so a failing subscriber cannot stop the close and the
                                // navigation to the success screen.
                                try
                                {
                                    var transferCompletedEventArgs = new TransferCompletedEventArgs()
                                    {
                                        Amount = this.MoneySum,
                                        CurrencyName = this.SelectedPaymentCurrency.LetterCode
                                    };

                                    TransferCompleted?.Invoke(this, transferCompletedEventArgs);
                                }
                                catch (Exception e)
                                {
                                    this.ExceptionHandle(e);
                                }

                                Close(this);
                                this.ShowViewModel<SuccessTransferViewModel>(successTransferNavigation);
                            }
                            catch (Exception e)
                            {
                                this.ExceptionHandle(e);
                            }
                            finally
                            {
                                IsLoading = false;
                            }
                        }
                        // Approved never shows the dialog below.
                        return;
                    case TransactionFinishedMessage.TransactionStatus.Declined:

                        dialogMessage = _transferMessageGenerator.GenerateDeclinedDialogMessage(message);
                        // OnDeclined publishes the DeclinedTransferStatusModel as Args, so this
                        // cast matches that path.
                        DeclinedTransferStatusModel declinedStatus = ((DeclinedTransferStatusModel)message.Args);

                        var errorCode = declinedStatus.ErrorCode;

                        // Only acquirer errors with code 0 or 1 turn off the retry prompt. The
                        // same flag, passed as isNextAttemptAvailable below, also drops the
                        // verification-failed prefix.
                        if (declinedStatus.ErrorSource == TransferErrorSource.Acquirer)
                        {
                            if (errorCode == 1 || errorCode == 0)
                            {
                                isServerCalledWithout3DSecure = false;
                            }
                        }


                        dialogMessage = CreateFailedMessage(_transferService.IsVerificationInProcess, dialogMessage, isServerCalledWithout3DSecure);
                        showDialog = true;
                        break;

                    case TransactionFinishedMessage.TransactionStatus.Error:
                        try
                        {
                            dialogMessage = "";
                            // This local shadows the transferModel field, which stays untouched.
                            var transferModel = ((TransferErrorModel)message.Args);
                            var exceptionType = transferModel.Exception.GetType();

                            // Network failures get a server-unavailable text. The timer timeout
                            // branch compares the exact type, so subclasses of
                            // TimerLifeTimeoutException fall through to the generated message.
                            if (transferModel.Exception is System.Net.Http.HttpRequestException ||
                             transferModel.Exception is NetworkIsUnreachableException)
                            {
                                dialogMessage = TextSource.GetText("ServerUnavaliable");
                                showDialog = true;
                            }
                            else if (exceptionType == typeof(TimerLifeTimeoutException))
                            {
                                showDialog = false;
                                Close(this);
                            }
                            else
                            {
                                dialogMessage = _transferMessageGenerator.GenerateErrorDialogMessage(message);
                                showDialog = true;
                            }

                            if (showDialog)
                            {
                                dialogMessage = CreateFailedMessage(_transferService.IsVerificationInProcess, dialogMessage);
                            }
                        }
                        catch (Exception e)
                        {
                            this.ExceptionHandle(e);
                        }
                        break;
                }

                // With a retry allowed, Cancel closes the screen and OK leaves the form open for
                // another attempt. Otherwise only an alert is shown and the screen stays.
                if (showDialog)
                {
                    if (isServerCalledWithout3DSecure)
                    {
                        var confirmConfig = new ConfirmConfig()
                        {
                            Message = dialogMessage + " " + TextSource.GetText("NextAttemptQuestion"),
                            Title = TextSource.GetText("NextAttemptQuestion"),
                            OkText = TextSource.GetText("OK"),
                            CancelText = TextSource.GetText("Cancel")
                        };

                        var result = await UserDialogs.ConfirmAsync(confirmConfig);
                        if (!result)
                        {
                            Close(this);
                            return;
                        }
                    }
                    else
                    {
                        var alertConfig = new AlertConfig()
                        {
                            OkText = TextSource.Global.GetText("Ok"),
                            Message = dialogMessage
                        };
                        UserDialogs.Alert(alertConfig);
                    }
                }
            }
            catch (Exception e)
            {
                ExceptionHandle(e);
            }
        }

        /// <summary>
        /// Callback from ExecuteTransferAsync when the payment needs 3-D Secure. It opens the web
        /// page at the redirect URL and passes the URL that marks a processed payment, so the page
        /// can detect completion.
        /// </summary>
        void OnRedirect(RedirectTransferStatusModel model)
        {
            _isOn3DSecureView = true;
            string redirectUrl = model.RedirectUrl;
            var web3DSecureContainer = new Web3DSecureNavigation
            {
                Url = redirectUrl,
                ProcessedPaymentPageUrl = _transferService.ProcessedPaymentPageUrl
            };

            ShowViewModel<Web3DSecureViewModel>(web3DSecureContainer);
        }

        /// <summary>
        /// A balance change is announced only for real transfers, not verification ones.
        /// _dialogIsShown is cleared before Approved is published so OnTransactionFinished can
        /// start the follow-up transfer.
        /// </summary>
        void OnApproved(ApprovedTransferStatusModel model)
        {
            if (!_transferService.IsVerificationInProcess)
            {
                Messenger.Publish(new BalanceChangedMessage(this));
            }
            _dialogIsShown = false;

            if (!_dialogIsShown)
            {
                var message = new TransactionFinishedMessage(this, TransactionFinishedMessage.TransactionStatus.Approved);
                Messenger.Publish(message);
            }
            else
            {
                throw new ArgumentException("Param must be false", nameof(_dialogIsShown));
            }
            // Ends the adding state once the result is published.
            IsAdding = IsLoadingTextVisible = false;
        }

        /// <summary>
        /// Publishes the decline with its model as Args, resets the busy flags and unfreezes the
        /// timers. When the 3-D Secure page is open, unfreezing waits until that page closes.
        /// </summary>
        void OnDeclined(DeclinedTransferStatusModel model)
        {
            IsLoading = false;
            var message = new TransactionFinishedMessage(this, TransactionFinishedMessage.TransactionStatus.Declined, model);
            Messenger.Publish(message);
            _dialogIsShown = false;
            IsAdding = IsLoadingTextVisible = false;
            if (this._isOn3DSecureView)
            {
                AddUnfreezeTimersOnReturnFrom3DSecure();
            }
            else
            {
                UnfreezeTimers();
            }
        }

        /// <summary>
        /// Same flow as OnDeclined for errors. PerformTransferFunds also calls it directly for
        /// TransferErrorResponseException, so both routes end in the same dialog logic.
        /// </summary>
        void OnTransferError(TransferErrorModel model)
        {
            IsLoading = false;

            var message = new TransactionFinishedMessage(this, TransactionFinishedMessage.TransactionStatus.Error, model);
            Messenger.Publish(message);
            _dialogIsShown = false;
            IsAdding = IsLoadingTextVisible = false;

            if (this._isOn3DSecureView)
            {
                AddUnfreezeTimersOnReturnFrom3DSecure();
            }
            else
            {
                UnfreezeTimers();
            }
        }

        /// <summary>
        /// Verification-approved callback. It shows an alert naming the payment currency and
        /// completes only when the alert is dismissed.
        /// </summary>
        async Task OnVerificationApprove(VerificationApproveModel model)
        {
            var alertConfig = new AlertConfig
            {
                Title = TextSource.GetText("VerificationApproveTitle"),
                Message = TextSource.GetText("VerificationApproveMessage", this.CurrentPaymentCurrency),
                OkText = TextSource.GetText("OK")
            };

            await UserDialogs.AlertAsync(alertConfig);
        }

        /// <summary>
        /// Registers a handler that unfreezes the timers on return from 3-D Secure and then removes
        /// itself. It is first declared null so the lambda can refer to itself; each call adds its
        /// own handler.
        /// </summary>
        void AddUnfreezeTimersOnReturnFrom3DSecure()
        {
            Action onreturn = null;
            onreturn = () =>
            {
                UnfreezeTimers();
                this.On3dSecureViewModelClosedAction -= onreturn;
            };
            this.On3dSecureViewModelClosedAction += onreturn;
        }

        /// <summary>
        /// _isClosed is checked under the same _locker that ReleaseResources uses to set it. A
        /// screen closed while the card service was initializing therefore never creates or starts
        /// the rate and reserve timers.
        /// </summary>
        async Task InitializeAddFundsAsync()
        {
            SetSmallSpinnersOn();
            IsLoadingTextVisible = false;
            await _qiwiBankCardService.InitAsync();

            lock (_locker)
            {
                if (_isClosed) return;
                // Kept in properties as well as handed to the timer factory, so the same delegates
                // are available after the timers are created.
                UpdateRateFunc = async (ct) =>
                {
                    await UpdateRate(ct);
                };
                _rateTimer = _timerFactory.CreateTimer(UpdateRateFunc);

                UpdateReserveFunc = async (ct) =>
                {
                    await UpdateReserve();
                };
                _balanceTimer = _timerFactory.CreateTimer(UpdateReserveFunc);

                RunTimers();
            }
        }

        private void InitCurrencyName()
        {
            this._currencyName = _currencyNamesService.GetCurrencyName(this.CurrentCurrency);
        }

        /// <summary>
        /// Forwards the completed amount and payment currency letter code to the analytics logger.
        /// </summary>
        private void OnTransferCompleted(object sender, TransferCompletedEventArgs eventArgs)
        {
            this._facebookAnalyticsLogger.SendAddFundEvent(eventArgs.Amount, eventArgs.CurrencyName);
        }

        /// <summary>
        /// The order matters. The settings cache is invalidated before UpdateSettings so fresh
        /// values load, and SetPaymentCurrency runs after settings and status so limits come from
        /// current data. Mode-specific setup follows, then the percent fee for RUB. The finally
        /// block reruns validation and clears loading even on failure.
        /// </summary>
        public override async Task Initialize()
        {
            try
            {
                IsLoading = true;
                SetSmallSpinnersOn();
                // Matched by the removal in ReleaseResources.
                this.TransferCompleted += OnTransferCompleted;
                _paymentCurrencySettingsProxy.InvalidateCache();
                await UpdateSettings();
                await base.Initialize();
                await CheckSystemStatus();

                SetPaymentCurrency();

                if (this.IsAddFunds)
                {
                    await InitializeAddFundsAsync();
                }
                else
                {
                    await InitializeWithdrawFundsAsync();
                }

                if (this.IsPercentFee)
                {
                    await InitializePercentFeeAsync();
                }
            }
            catch (Exception e)
            {
                // avoid displaying exception for a view model that is being closed
                // or when there is an active pin overlay - timer is run only after dismissing the overlay
                if (!this._isClosed && !_pinOverlayService.IsActive)
                    ExceptionHandle(e);
                else
                    // register in console
                    ReportService.RegisterException(e);
            }
            finally
            {
                RestartGeneralAsyncValidation();
                IsLoading = false;
            }
        }

        /// <summary>
        /// Refreshes common settings, acquirer error settings and available payment currencies, in
        /// that list order, for the current and payment currency pair.
        /// </summary>
        async Task UpdateSettings()
        {
            var commonSettingUpdater = this._commonSettingUpdater;
            var acquirerErrorsSettingsUpdater = this._acquirerErrorsSettingsUpdater;
            var paymentCurrenciesUpdater = this._availablePaymentCurrencyCodesUpdater;
            this._settingUpdatersList = new List<ISettingUpdater>()
            {
                commonSettingUpdater,
                acquirerErrorsSettingsUpdater,
                paymentCurrenciesUpdater
            };

            await _settingsService.UpdateSettingsAsync(this.CurrentCurrency, this.CurrentPaymentCurrency, _settingUpdatersList);
        }

        /// <summary>
        /// Rejects a null or empty recency token with RemoteSyncException.
        /// </summary>
        protected override void CheckRecencyTokenIsNotEmpty(string RecencyToken)
        {
            if (String.IsNullOrEmpty(RecencyToken))
            {
                throw new RemoteSyncException("wrong data");
            }
        }

        /// <summary>
        /// Trims the base property list. Withdraw mode drops the holder, CVV, expiry and funds-sum
        /// properties; FeeString stays only in percent mode, where FundsSumString is dropped. Find
        /// returns null for a missing name and List.Remove(null) just returns false, so a second
        /// removal of FundsSumString is harmless.
        /// </summary>
        protected override List<PropertyInfo> GetProperties()
        {
            var propertyInfoList = base.GetProperties();
            if (!IsAddFunds)
            {
                propertyInfoList.Remove(propertyInfoList.Find(p => p.Name == nameof(CardHolder)));
                propertyInfoList.Remove(propertyInfoList.Find(p => p.Name == nameof(Cvv)));
                propertyInfoList.Remove(propertyInfoList.Find(p => p.Name == nameof(ValidTill)));
                propertyInfoList.Remove(propertyInfoList.Find(p => p.Name == nameof(FundsSumString)));
            }

            if (!IsPercentFee)
            {
                propertyInfoList.Remove(propertyInfoList.Find(p => p.Name == nameof(FeeString)));
            }
            else
            {
                propertyInfoList.Remove(propertyInfoList.Find(p => p.Name == nameof(FundsSumString)));
            }

            return propertyInfoList;
        }

        protected override void OnAsyncValidationFinished(bool isSuccessValidation)
        {
            // The submit button follows the latest validation result.
            IsSubmitEnabled = isSuccessValidation;
        }

        /// <summary>
        /// In percent mode the passed value is ignored. Fee and funds are derived from MoneySum,
        /// then change notifications and validation follow.
        /// </summary>
        public override void UpdateFundsSum(decimal value)
        {
            if (IsPercentFee)
            {
                UpdatePercentFee();
                UpdatePercentSum();
                RaisePropertyChanged(() => FundsSum);
                RaisePropertyChanged(() => FundsSumString);

                RestartGeneralAsyncValidation();
            }
            else
            {
                base.UpdateFundsSum(value);
            }
        }

        /// <summary>
        /// In percent mode MoneySum stays exactly as the user typed it; only FundsSum is derived.
        /// </summary>
        public override void UpdateMoneySum(decimal btcSum)
        {
            if (!IsPercentFee)
                base.UpdateMoneySum(btcSum);
        }

        /// <summary>
        /// Withdraw mode caps at the smaller of the configured maximum and the balance; with 5000
        /// and 1200.55 the cap is 1200.55. Add mode takes the configured maximum for the payment
        /// and current currency pair.
        /// </summary>
        public decimal GetMaxPurchaseAmount()
        {
            decimal value;

            if (!IsAddFunds)
            {
                value = Math.Min(_settingsService.MaxWithdrawSum, this.Balance);
            }
            else
            {
                value = _paymentCurrencySettingsProxy.GetMaxPaymentCurrencySum(CurrentPaymentCurrency, CurrentCurrency);
            }

            return value;
        }

        public Currency GetCurrency()
        {
            return CurrentPaymentCurrency;
        }

        /// <summary>
        /// Withdraw mode takes the larger of two settings, so 100 and 50 give 100. Adding to RUB
        /// also raises the payment-currency minimum to MinInAmount; other currencies use the pair
        /// minimum only.
        /// </summary>
        public override decimal GetMinPurchaseAmount()
        {
            decimal value;

            if (!IsAddFunds)
            {
                value = Math.Max(_settingsService.MinWithdrawSum, _settingsService.MinOutAmount);
            }
            else if (CurrentCurrency != Currency.RUB)
            {
                value = _paymentCurrencySettingsProxy.GetMinPaymentCurrencySum(CurrentPaymentCurrency, CurrentCurrency);
            }
            else
            {
                value = Math.Max(_paymentCurrencySettingsProxy.GetMinPaymentCurrencySum(CurrentPaymentCurrency, CurrentCurrency), _settingsService.MinInAmount);
            }

            return value;
        }

        /// <summary>
        /// Both limits are recomputed in SetPaymentCurrency; the maximum also appears in the
        /// too-large error text.
        /// </summary>
        public decimal MinimalValueForTransaction { get; set; }
        public decimal MaxValueForTransaction { get; set; }

        /// <summary>
        /// For bindings
        /// </summary>
        [Validator(typeof(EmptyStringValidator), ordering: 0)]
        [Validator(typeof(NonZeroNumberValidator), localizedError: "BelowMinimalAmount", delayed: false, ordering: 1)]
        [Validator(typeof(BelowMinimumValidator), localizedError: "BelowMinimalAmount", delayed: true, ordering: 2)]
        [Validator(typeof(MaxPurchaseAmountValidator), localizedError: "MaxPurchaseAmount", delayed: true, ordering: 2)]
        public override string MoneySumString
        {
            get { return _moneySumString; }
            // The text is stored before SetMoneySumString derives the numeric sums from it.
            set
            {
                SetProperty(ref _moneySumString, value);
                SetMoneySumString(value);
            }
        }

        [Validator(typeof(EmptyStringValidator), ordering: 0)]
        [Validator(typeof(AboveMaximumValidator), localizedError: "ReserveExceeded", delayed: true, ordering: 1)]
        public override string FundsSumString
        {
            get { return _fundsSumString; }
            set
            {
                // The text is stored before SetBtcSumString derives the numeric funds sum from it.
                SetProperty(ref _fundsSumString, value);
                SetBtcSumString(value);
            }
        }

        [Validator(typeof(CardnumberValidator), delayed: true, ordering: 0)]
        public string CardNumber
        {
            get { return _cardNumber; }
            // Each change restarts validation. In add mode it also decides whether the holder
            // field is filled automatically.
            set
            {
                _cardNumber = value;
                RestartGeneralAsyncValidation();
                RaisePropertyChanged(() => CardNumber);

                if (IsAddFunds)
                {
                    CheckCardHolderNecessity(_cardNumber);
                }
            }
        }

        /// <summary>
        /// For a card of the bank the holder gets the default value and the field is locked. For
        /// another card only that auto-filled default is cleared, so a name the user typed stays
        /// when switching cards.
        /// </summary>
        void CheckCardHolderNecessity(string cardNumber)
        {
            var defaultValue = _qiwiBankCardService.GetCardHolderDefaultValue();
            if (_qiwiBankCardService.CheckBelongingToBank(cardNumber))
            {
                CardHolder = defaultValue;
                CardHolderFieldEnabled = false;
            }
            else
            {
                if (CardHolder == defaultValue)
                {
                    CardHolder = String.Empty;
                }
                CardHolderFieldEnabled = true;
            }
        }

        [Validator(typeof(CardholderValidator), ordering: 0)]
        public string CardHolder
        {
            get { return _cardHolder; }
            set
            {
                _cardHolder = value;
                RestartGeneralAsyncValidation();
                RaisePropertyChanged(() => CardHolder);
            }
        }

        [Validator(typeof(ValidDateValidator), ordering: 0)]
        public string ValidTill
        {
            get { return _validTill; }
            set
            {
                _validTill = value;
                RestartGeneralAsyncValidation();
                RaisePropertyChanged(() => ValidTill);
            }
        }


        [Validator(typeof(CvvValidator), ordering: 0)]
        public string Cvv
        {
            get { return _cvv; }
            set
            {
                _cvv = value;
                RestartGeneralAsyncValidation();
                RaisePropertyChanged(() => Cvv);
            }
        }
        /// <summary>
        /// Read by SaveCard to decide whether card details are kept or removed; changing it does
        /// not rerun validation.
        /// </summary>
        public bool RememberCreditcard
        {
            get { return _rememberCreditcard; }
            set
            {
                _rememberCreditcard = value;
                RaisePropertyChanged(() => RememberCreditcard);
            }
        }

        public override string HintSum
        {
            get
            {
                // Adds a " (RUB)" suffix only when CurrentAppCryptoCurrency is RUB.
                var addition = CurrentAppCryptoCurrency == Currency.RUB ? " (RUB)" : "";
                return TextSource.GetText("Sum") + addition;
            }
        }

        public ICommand FillCredicardInfoCommand
        {
            get
            {
                _fillCredicardInfoCommand = _fillCredicardInfoCommand ?? new MvxCommand(FillCredicardInfo);
                return _fillCredicardInfoCommand;
            }
        }

        /// <summary>
        /// async void command target guarded by _dialogIsShown under _locker. A second tap while a
        /// dialog or transfer is active returns at once.
        /// </summary>
        public async void FillCredicardInfo()
        {
            var willShowSomething = false;
            lock (_locker)
            {
                if (_dialogIsShown)
                {
                    return;
                }

                _dialogIsShown = willShowSomething = true;
            }

            try
            {
                var cardInfoIsFilled = false;

                if (IsAddFunds) //CASE ADD FUNDS
                {
                    // Add mode offers the last used card; replacing fields that already hold text
                    // needs confirmation.
                    var creditcard = _userService.GetLastUsedCreditcard();

                    if (creditcard != null)
                    {
                        //if there is no information in the fields (CardNumber, CardHolder, ValidTill);
                        //Fill in the data without confirmation
                        if (!String.IsNullOrEmpty(CardNumber) ||
                            !String.IsNullOrEmpty(CardHolder) ||
                            !String.IsNullOrEmpty(ValidTill))
                        {
                            // If there is at least one filled field
                            // ask for confirmation before replacing it
                            var confirm = await UserDialogs.ConfirmAsync(TextSource.GetText("ReplaceCardData"), null, TextSource.Global.GetText("Ok"), TextSource.Global.GetText("Cancel"));
                            if (!confirm)
                            {
                                return;
                            }
                        }

                        // Fills the fields through their setters, so validation and holder checks
                        // run, and turns on remembering so a later transfer keeps the card saved.
                        CardNumber = creditcard.Number.ToString();
                        CardHolder = creditcard.Holder;
                        ValidTill = creditcard.ValidTill;

                        RememberCreditcard = true;

                        AfterCreditCardFilled?.Invoke();

                        cardInfoIsFilled = true;
                    }
                }
                else // CASE WITHDRAW FUNDS
                {
                    // Withdraw mode stores only a card number, and 0 means none is remembered.
                    if (_userService.RememberedWithdrawNumber != 0)
                    {
                        CardNumber = _userService.RememberedWithdrawNumber.ToString();

                        cardInfoIsFilled = true;
                    }
                }

                //If the information has never been filled in
                //Show the message that info is not found
                if (!cardInfoIsFilled)
                {
                    await UserDialogs.AlertAsync(TextSource.GetText("CardIsNotFound"), null, TextSource.Global.GetText("Ok"));
                }  
            }
            catch (Exception e)
            {

                ReportService.RegisterException(e);
                this.ShowError(e);
            }
            finally
            {
                // Runs on every exit from the try block, including the cancelled confirmation, so
                // the guard never stays set.
                if (willShowSomething)
                {
                    _dialogIsShown = false;
                }
            }
        }

        /// <summary>
        /// Waits for initalizationSemaphore so teardown does not interleave with work holding it.
        /// _isClosed is set under _locker so InitializeAddFundsAsync cannot start timers
        /// afterwards. The semaphore is released in finally even if teardown throws.
        /// </summary>
        public override async void ReleaseResources()
        {
            await initalizationSemaphore.WaitAsync();
            try
            {
                lock (_locker)
                {
                    this._isClosed = true;
                }

                base.ReleaseResources();
                if (_3dSecureViewModelClosedToken != null)
                    Messenger.Unsubscribe<DDDSecureViewModelStopMessage>(_3dSecureViewModelClosedToken);

                if (_transactionFinishedToken != null)
                    Messenger.Unsubscribe<TransactionFinishedMessage>(_transactionFinishedToken);

                _3dSecureViewModelClosedToken = null;
                _transactionFinishedToken = null;

                this.TransferCompleted -= OnTransferCompleted;
                lock (_locker)
                {
                    this._isClosed = true;
                }
            }
            finally
            {
                initalizationSemaphore.Release();
            }
        }

        /// <summary>
        /// Refreshes the reserve first so the comparison uses current data. PerformTransferFunds
        /// catches the resulting exception and shows it.
        /// </summary>
        async Task ReserveHandling()
        {
            await UpdateReserve();
            if (FundsSum > Reserve)
            {
                throw new ReserveExceededException(TextSource.GetText("ReserveExceeded"));
            }
        }

        /// <summary>
        /// Parses the number without spaces, so "1234 5678" becomes 12345678; a failed parse leaves
        /// 0. Add mode keeps one card by removing all before saving, with the expiry stripped of
        /// its slash. Withdraw mode keeps only the number. Unchecking the option forgets the stored
        /// data.
        /// </summary>
        void SaveCard()
        {
            long creditCardNumberLong = 0;
            long.TryParse(CardNumber.Replace(" ", ""), out creditCardNumberLong);

            if (RememberCreditcard)
            {
                if (IsAddFunds)
                {
                    var creditcard = new Creditcard()
                    {
                        Number = creditCardNumberLong,
                        Holder = CardHolder,
                        ValidTill = ValidTill.Replace("/", "")
                    };

                    _userService.RemoveAllCreditcards();
                    _userService.SaveCreditcard(creditcard);
                }
                else
                {
                    _userService.RememberedWithdrawNumber = creditCardNumberLong;
                }
            }
            else
            {
                if (IsAddFunds)
                {
                    _userService.RemoveAllCreditcards();
                }
                else
                {
                    _userService.RememberedWithdrawNumber = 0;
                }
            }
        }

        /// <summary>
        /// The reserve check and the confirmation run only on a first attempt, never after
        /// verification. The reserve check is also skipped for RUB.
        /// </summary>
        private async Task AddFunds(bool isAfterVerification = false)
        {
            if (!isAfterVerification && CurrentCurrency != Currency.RUB)
            {
                await ReserveHandling();
            }

            bool _isExecutingApprove = true;

            if (!isAfterVerification)
            {
                string title;
                if (CurrentCurrency == Currency.RUB)
                {
                    // RUB shows the sum with two decimals in the question text.
                    title = TextSource.GetText("AddQuestionRub", FundsSum.ToString($"N{2}"), CurrentPaymentCurrency);
                }
                else
                {
                    title = string.Format(TextSource.GetText("AddQuestion"), new string[]
                    {
                        FundsSum.ToString(),
                        CurrentCurrency.ToString(),
                        MoneySum.ToString(),
                        CurrentPaymentCurrency.ToString()
                    });
                }

                // The confirmation body states the maximum allowed amount in grouped form.
                var maxSumString = Utils.SplitMoneySumIntoGroups(this.GetMaxPurchaseAmount().ToString());
                string message = string.Format(TextSource.GetText("AddQuestionBody"), maxSumString, this.CurrentPaymentCurrency);
                var config = new ConfirmConfig()
                {
                    Title = title,
                    Message = message,
                    OkText = TextSource.GetText("OK"),
                    CancelText = TextSource.GetText("Cancel")
                };
                var answer = await UserDialogs.ConfirmAsync(config);
                if (!answer)
                {
                    _isExecutingApprove = false;
                }
            }

            if (_isExecutingApprove)
            {
                // The card is saved or forgotten before the transfer starts, whatever its outcome.
                SaveCard();
                transferModel = new TransferModel()
                {
                    CardNumber = CardNumber,
                    CardHolder = CardHolder,
                    CardValidTill = ValidTill.Replace("/", "").Insert(2, "/20"),
                    Sum = MoneySum,
                    Currency = CurrentPaymentCurrency,
                    SumCrypto = CurrentCurrency == Currency.RUB ? MoneySum : FundsSum,
                    CurrencyCrypto = CurrentCurrency,
                    CardSecurityCode = Cvv,
                    RateRecencyToken = _rateRecencyToken,
                    FeeToken = this.GetCurrentFeeToken(TransactionType.Inbound, Convert.ToInt32(PurchaseTypes.Card)),
                };

                // Results arrive through the callbacks, which publish messages handled by
                // OnTransactionFinished.
                await _transferService.ExecuteTransferAsync(transferModel,
                    OnRedirect,
                    OnApproved,
                    OnDeclined,
                    OnTransferError,
                    OnVerificationApprove);
            }
            else
            {
                IsLoadingTextVisible = false;
                // Cancelling the confirmation just resets the busy state.
                ToggleFlagsToFalse();
            }
        }

        /// <summary>
        /// async void entry point. The parameter arrives as the command's bool argument. Limit
        /// failures are thrown before the timers freeze and end in the generic catch with the busy
        /// flags reset.
        /// </summary>
        public async void PerformTransferFunds(bool isAfterVerification = false)
        {
            lock (_locker)
            {
                if (_dialogIsShown)
                {
                    return;
                }

                _dialogIsShown = true;
            }

            try
            {
                IsLoading = IsAdding = true;

                // Add mode for non-RUB currencies also rejects a funds sum below MinInAmount, even
                // when the payment amount is above its own minimum.
                if (MoneySum < GetMinPurchaseAmount() || IsAddFunds && CurrentCurrency != Currency.RUB && FundsSum < _settingsService.MinInAmount)
                {
                    throw new GetMinimalTransactionValueException(TextSource.GetText("BelowMinimalAmount"));
                }

                if (MoneySum > GetMaxPurchaseAmount())
                {
                    throw new GetMaxTransactionValueException(TextSource.GetText("MaxPurchaseAmount", MaxValueForTransaction, CurrentPaymentCurrency));
                }

                FreezeTimers();

                await CheckSystemStatus();

                // A server state in the bad-states list abandons the operation here with no
                // dialog. Flags are reset and the timers frozen just above are unfrozen.
                if (BadServerStatesToPerformAddOperation.Contains(_serverStatus))
                {
                    IsLoading = false;
                    _dialogIsShown = false;
                    IsAdding = IsLoadingTextVisible = false;
                    UnfreezeTimers();
                    return;
                }

                if (!IsAddFunds)
                {
                    await WithdrawFiatCurrency();
                }
                else
                {
                    await AddFunds(isAfterVerification);
                }
            }
            catch (ServiceUnavaliableException e)
            {
                ToggleFlagsToFalse();
                await ShowError(e);
            }
            catch (ReserveExceededException e)
            {
                ToggleFlagsToFalse();
                await ShowError(e);
            }
            catch (TransferErrorResponseException e)
            {
                TransferErrorModel result = new TransferErrorModel()
                {
                    Exception = e
                };


                OnTransferError(result);
            }
            catch (Exception e)
            {
                ToggleFlagsToFalse();

                ExceptionHandle(e);
            }
        }

        public ICommand PerformTransferFundsCommand
        {
            get
            {
                if (_performTransferFundsCommand == null)
                    _performTransferFundsCommand = new MvxCommand<bool>(PerformTransferFunds);
                return _performTransferFundsCommand;
            }
        }

        public ICommand SetFacebookAnalyticsLoggerCommand
        {
            get
            {
                // Lets the view supply the analytics logger after construction.
                _setFacebookAnalyticsLoggerCommand = (_setFacebookAnalyticsLoggerCommand ??
                    new MvxCommand<IAnalyticsLogger>(this.SetFacebookAnalyticsLogger));

                return _setFacebookAnalyticsLoggerCommand;
            }
        }

        private void SetFacebookAnalyticsLogger(IAnalyticsLogger analyticsLogger)
        {
            this._facebookAnalyticsLogger = analyticsLogger;
        }

        decimal _balance;
        /// <summary>
        /// Withdraw mode fills it, truncated to cents. It caps withdrawals in GetMaxPurchaseAmount
        /// and is the source for AddAll.
        /// </summary>
        public decimal Balance
        {
            get { return _balance; }
            set
            {
                _balance = value;
                RaisePropertyChanged(() => Balance);
            }
        }

        public bool CardHolderFieldEnabled
        {
            get { return _cardHolderFieldEnabled; }
            set
            {
                _cardHolderFieldEnabled = value;
                RaisePropertyChanged(() => CardHolderFieldEnabled);
            }
        }

        public string TitleButton
        {
            get
            {
                if (!IsAddFunds)
                {
                    return TextSource.GetText("WithdrawFundsButton");
                }
                else
                {
                    return TextSource.GetText("AddFundsButton");
                }
            }
        }
        /// <summary>
        /// Appends the current currency, for example "&lt;sum text&gt; (RUB)".
        /// </summary>
        public string SumFundstHint
        {
            get
            {
                string depositSum;
                if (IsAddFunds)
                {
                    depositSum = TextSource.GetText("SumDepositFunds");
                }
                else
                {
                    depositSum = TextSource.GetText("SumWithdrawFunds");
                }
                return $"{depositSum} ({CurrentCurrency})";
            }
        }

        public decimal Fee
        {
            get { return _fee; }
            // Also refreshes FeeString, which is built from this value.
            set
            {
                _fee = value;
                RaisePropertyChanged(() => Fee);
                RaisePropertyChanged(() => FeeString);
            }
        }

        /// <summary>
        /// FeeValue is a fraction, so 0.015 shows as "1.5%". A fee of 15 shows as "1.5% (15
        /// &lt;currency name&gt;)". With a zero amount it reads FeeModel, so a fee model must
        /// already be loaded; a zero rate shows the fee-free text.
        /// </summary>
        public string FeeString
        {
            get
            {
                var value = (double)this.FeeValue * 100d;
                var addition = $"{value}%";
                if (this.Fee != 0)
                {
                    return $"{addition} ({this.GetFormatDecimalValue(this.Fee)} {_currencyName})";
                }
                else
                {
                    if (this.FeeModel.Fee == 0)
                    {
                        return TextSource.GetText("FeeFree");
                    }
                    else
                    {
                        return $"{addition}";
                    }
                }


            }
        }

        /// <summary>
        /// Percent fees apply only when the current currency is RUB.
        /// </summary>
        public bool IsPercentFee => CurrentCurrency == Currency.RUB;

        /// <summary>
        /// Loads the cached fee into FeeModel. On failure it logs, waits synchronously for the
        /// error dialog, and closes the screen.
        /// </summary>
        public void UpdateFeeFromStorage()
        {
            try
            {
                FeeDto fee = this._feeProvider.Get();
                this.FeeModel = new FeeModel
                {
                    Fee = fee.Fee,
                    ExpiresOn = fee.ExpiresOn,
                    Signature = fee.Signature
                };
            }
            catch (Exception e)
            {
                ReportService.RegisterException(e);
                var message = TextSource.GetText("CouldNotFetchFeeError");
                this.ShowError(null, String.Format(message, DateTime.UtcNow), null, () =>
                {
                    Close(this);
                }).Wait();

                Close(this);
            }
        }

        private FeeModel FeeModel
        {
            get { return _feeModel; }
            // Pushing the new rate into FeeValue triggers the sum and fee recalculation, so the
            // assigned model must not be null.
            set
            {
                _feeModel = value;
                this.FeeValue = _feeModel.Fee;
            }
        }

        decimal _feeValue;
        public decimal FeeValue
        {
            get { return _feeValue; }
            // UpdatePercentSum runs with the old fee amount. UpdatePercentFee then recomputes the
            // fee and calls UpdatePercentSum again, so FundsSum ends up based on the new rate.
            set
            {
                _feeValue = value;
                RaisePropertyChanged(() => FeeValue);
                UpdatePercentSum();
                UpdatePercentFee();
            }
        }

        public decimal GetFeeValue()
        {
            return this.FeeValue;
        }

        public FeeTypes GetFeeType()
        {
            // Always reports a percent fee type, whatever the mode.
            return FeeTypes.PERCENT;
        }

        /// <summary>
        /// Fetches the inbound card fee in add mode or the outbound bank fee in withdraw mode. The
        /// assignment recalculates the sums, and the fee, expiry and signature are then cached. A
        /// failure shows an error whose dismissal closes the screen.
        /// </summary>
        public async Task UpdateFeeFromServerAsync()
        {
            try
            {
                if (IsAddFunds)
                {
                    FeeModel = await _feeService.GetInboundFeeAsync(PurchaseTypes.Card, CurrentCurrency);
                }
                else
                {
                    FeeModel = await _feeService.GetOutboundFeeAsync(TransferTypes.Bank, CurrentCurrency);
                }

                var fee = new FeeDto()
                {
                    Fee = FeeModel.Fee,
                    ExpiresOn = FeeModel.ExpiresOn,
                    Signature = FeeModel.Signature
                };

                this._feeProvider.Save(fee);
                _isFeeUpdatedFromServer = true;
                RestartGeneralAsyncValidation();
                IsLoading = false;
            }
            catch (Exception e)
            {
                ReportService.RegisterException(e);
                var message = TextSource.GetText("CouldNotFetchFeeError");
                await this.ShowError(null, String.Format(message, DateTime.UtcNow), null, () =>
                {
                    Close(this);
                });
            }
        }

        private string GetFormatDecimalValue(decimal value)
        {
            return Utils.SplitMoneySumIntoGroups($"{value}");
        }

        /// <summary>
        /// Funds are the payment minus the fee, never negative. MoneySum 1000 with Fee 15 gives 985
        /// in grouped form; MoneySum 10 with Fee 15 gives 0 and an empty string.
        /// </summary>
        private void UpdatePercentSum()
        {
            decimal sum = this.MoneySum - this.Fee;
            if (sum <= 0)
            {
                FundsSum = 0;
            }
            else
            {
                FundsSum = sum;
            }

            if (FundsSum > 0)
            {
                FundsSumString = GetFormatDecimalValue(FundsSum);
            }
            else
            {
                FundsSumString = string.Empty;
            }
        }

        /// <summary>
        /// Blank input zeroes the fee without touching the sums. Otherwise the fee rounds up to
        /// whole cents: 333.33 at 0.015 is 4.99995, times 100 gives 499.995, whose ceiling 500
        /// gives 5.00.
        /// </summary>
        private void UpdatePercentFee()
        {
            if (string.IsNullOrWhiteSpace(MoneySumString))
            {
                this.Fee = 0;
                return;
            }

            this.Fee = Math.Ceiling(this.MoneySum * this.FeeValue * 100M) / 100M;
            UpdatePercentSum();
        }

        /// <summary>
        /// The currency name is loaded before the fee so FeeString can include it.
        /// </summary>
        private async Task InitializePercentFeeAsync()
        {
            InitCurrencyName();
            await UpdateFeeFromServerAsync();
        }

        private async Task InitializeWithdrawFundsAsync()
        {
            await UpdateBalanceIternal();
        }

        /// <summary>
        /// A null sum counts as 0. The balance is truncated toward zero to cents, so 12.349 becomes
        /// 12.34. The loading flag is cleared on failure as well.
        /// </summary>
        private async Task UpdateBalanceIternal()
        {
            try
            {
                IsBalanceLoading = true;
                Money money = await this._balanceRemoteService.GetBalance(CancellationToken.None);
                var balance = money.Sum ?? 0;
                balance = Math.Truncate(balance * 100) / 100;
                Balance = balance;
            }
            catch (Exception e)
            {
                ExceptionHandle(e, false);
            }
            finally
            {
                IsBalanceLoading = false;
            }

        }

        private bool _isBalanceLoading;
        public bool IsBalanceLoading
        {
            get { return this._isBalanceLoading; }
            set
            {
                this._isBalanceLoading = value;
                this.RaisePropertyChanged(() => this.IsBalanceLoading);
            }
        }

        /// <summary>
        /// In percent mode it returns a token with the fee, expiry and signature of the loaded
        /// model plus the transaction type, operation type and mapped currency. Otherwise it
        /// returns null.
        /// </summary>
        private ClientFeeToken GetCurrentFeeToken(TransactionType transactionType, int operationType)
        {
            if (this.IsPercentFee)
            {
                return new ClientFeeToken
                {
                    Fee = this.FeeModel.Fee,
                    ExpiresOn = this.FeeModel.ExpiresOn,
                    Signature = this.FeeModel.Signature,
                    TransactionType = transactionType,
                    OperationType = operationType,
                    Currency = this._salCurrencyMapper.ToEntity(this.CurrentCurrency)
                };
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Confirms the withdrawal with the sum to two decimals, the currency name and the card
        /// number. It then saves the card choice and sends the payment amount to the space-free
        /// card number. Success shows an alert and announces a balance change.
        /// </summary>
        private async Task WithdrawFiatCurrency()
        {
            try
            {
                var config = new ConfirmConfig()
                {
                    Message = TextSource.GetText("WithdrawalQuestion", FundsSum.ToString($"N{2}"), _currencyName, CardNumber),
                    OkText = TextSource.GetText("btnWithdrawal"),
                    CancelText = TextSource.GetText("Cancel")
                };

                var answer = await UserDialogs.ConfirmAsync(config);
                if (answer)
                {
                    try
                    {
                        SaveCard();

                        var transfer = new FundsTransfer()
                        {
                            Sum = MoneySum,
                            Description = string.Empty,
                            TransferType = TransferTypes.Bank,
                            FeeToken = this.GetCurrentFeeToken(TransactionType.Outbound,
                                Convert.ToInt32(TransferTypes.Bank))
                        };


                        await _sendFundsRemoteService.SendAsync(CardNumber.Replace(" ", string.Empty), transfer, true);

                        await UserDialogs.AlertAsync(TextSource.GetText("TransferSuccess"), null, TextSource.Global.GetText("Ok"));
                        Messenger.Publish(new BalanceChangedMessage(this));
                    }
                    catch (ServiceUnavaliableException e)
                    {
                        await ShowError(e);
                        return;
                    }
                    catch (FeeErrorException e)
                    {
                        // A fee error shows a timestamped message whose dismissal closes the
                        // screen.
                        await ShowError(null, String.Format(TextSource.GetText("CouldNotFetchFeeError"), DateTime.UtcNow), null, () =>
                        {
                            Close(this);
                        });
                        return;
                    }
                    catch (Exception e)
                    {
                        ExceptionHandle(e, true, TextSource.GetText("TransferError"));
                    }
                    finally
                    {
                        IsLoading = false;
                        Close(this);
                    }
                }
                else
                {
                    // A declined confirmation only resets the busy state; the screen stays open.
                    IsLoadingTextVisible = false;
                    ToggleFlagsToFalse();
                }
            }
            catch (Exception e)
            {
                ReportService.RegisterException(e);
                this.ShowError(e);
            }
        }

        public string Title
        {
            get
            {
                if (IsAddFunds)
                {
                    return TextSource.GetText("Title");
                }
                else
                {
                    return TextSource.GetText("TitleWithdrawal");
                }
            }
        }

        private MvxCommand _addAllCommand;
        public ICommand AddAllCommand
        {
            get
            {
                _addAllCommand = _addAllCommand ?? new MvxCommand(() => AddAll());
                return _addAllCommand;
            }
        }

        /// <summary>
        /// Payload of TransferCompleted, built on approval from MoneySum and the payment currency
        /// letter code.
        /// </summary>
        public class TransferCompletedEventArgs
        {
            public decimal Amount { get; set; }
            public string CurrencyName { get; set; }
        }
    }
}
