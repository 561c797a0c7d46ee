/*
 * Shows the paged transaction history for the chosen currency as a list of cell view models. A
 * 5-second timer updates the list and a 1-second timer ticks each cell's elapsed time.
 * Balance-change messages reload the newest item, and taps on a cell lead to navigation, a
 * blockchain-info prompt, a manual refresh or cancellation. A static semaphore shared by every
 * instance serializes Initialize, UpdateHistory, OnMovedToBackground, ReleaseResources and the
 * timer teardown in ChangeCurrency. Initialize must run before any page loads, because it resolves
 * the remote services that GetCellViewModelsAsync calls.
 */
using Acr.UserDialogs;
using FennoVex.Core.BLL.Abstraction.Timers;
using FennoVex.Core.Common;
using FennoVex.Core.MvvmCore.Helpers.InfiniteScrolling;
using FennoVex.Core.MvvmCore.Services;
using FennoVex.ApiShared;
using FennoVex.ApiShared.DTO;
using FennoVex.Core.BLL.Abstraction.Models;
using FennoVex.Core.BLL.Abstraction.Services;
using FennoVex.Core.SAL.Abstraction;
using FennoVex.Core.SAL.Abstraction.Sevices;
using MvvmCore.Helpers.PhoneNumber;
using MvvmCore.ViewModels;
using MvvmCore.ViewModels.Navigation;
using MvvmCross.Core.ViewModels;
using MvvmCross.Localization;
using MvvmCross.Platform;
using MvvmCross.Platform.Platform;
using MvvmCross.Plugins.Messenger;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using FennoVex.Core.SAL.Abstraction.Exceptions;
using TransactionInfo = FennoVex.ApiShared.DTO.TransactionInfo;

// ReSharper disable once CheckNamespace
namespace FennoVex.Core.MvvmCore
{
    public class TransactionsViewModel : BaseViewModel
    {
        /// <summary>
        /// Interval of the timer that runs UpdateAsync on the whole list, in milliseconds.
        /// </summary>
        const int UpdateTimerIntervalMillis = 5000;
        /// <summary>
        /// Interval of the timer that calls DecreaseElapsedTime on every cell, in milliseconds.
        /// </summary>
        const int UpdateTimeElapsedTimerIntervalMillis = 1000;

        private ITimer _updateTransactionsTimer;
        private ITimer _updateTimeElapsedTimer;
        private readonly ITimerFactory _timerFactory;
        /// <summary>
        /// The timer callbacks are rebuilt in InitializeTimers and passed to the timer factory.
        /// </summary>
        private Func<CancellationToken, Task> UpdateTransactionsFunc;
        private Func<CancellationToken, Task> UpdateTimeElapsedFunc;

        private readonly object _updateTransactionsTimerLocker = new object();
        private readonly object _updateTimeElapsedTimerLocker = new object();
        private readonly object _initTimersLocker = new object();

        private readonly IMvxJsonConverter _jsonConverter;
        private readonly IMapper<CurrencyCode, Currency?> _salCurrencyMapper;
        private MvxSubscriptionToken _balanceChanged;
        private MvxSubscriptionToken _aliasChanged;
        private readonly IRemoteServicesFactoryProvider _remoteServicesFactoryProvider;
        private ITransactionsHistoryRemoteService _transactionsHistoryRemoteService;
        private ISystemStatusRemoteService _systemStatusRemoteService;
        private readonly ICurrencyInfoService _currencyInfoService;
        private readonly IPinOverlayService _pinOverlayService;
        private readonly IPhoneNumberFormatter _phoneNumberFormatter;

        private MvxCommand<Currency> _changeCurrencyCommand;
        public int Take { get; set; }
        public int Skip { get; set; }
        /// <summary>
        /// Read in Initialize before the first page loads, then passed into each cell built by
        /// GetCellViewModelsAsync.
        /// </summary>
        TimeSpan _maximumWaitTime;
        int _confirmationsRecommended;

        /// <summary>
        /// Created by Initialize and DoManualUpdateAsync. CancelManualUpdate dereferences it, so
        /// Initialize must have run first.
        /// </summary>
        private CancellationTokenSource _ctsManualUpdate;

        /// <summary>
        /// True while UpdateHistory holds the semaphore. OnReturnedFromBackground skips Initialize
        /// while it is set.
        /// </summary>
        bool _isUpdatingHistory = false;

        /// <summary>
        /// Lets the first Initialize skip StopTimers. Later calls, and calls after
        /// ReleaseResources, stop the timers before reloading.
        /// </summary>
        private bool _runOnce = true;
        /// <summary>
        /// Cleared by OnMovedToBackground and set by OnReturnedFromBackground. UpdateHistory
        /// restarts the timers only while it is true.
        /// </summary>
        private bool _isInForeground = true;

        InfiniteScrollCollection<TransactionCellViewModel> _transactions;

        //This semaphore is shared between all instances and their timers
        private static SemaphoreSlim timerSemaphore = new SemaphoreSlim(1, 1);


        /// <summary>
        /// Mirrors the collection's LoadingChanged. While it is true, UpdateHistory and LoadMore
        /// send no request.
        /// </summary>
        bool _isRefreshingTail=false;

        public TransactionsViewModel(ConstructorParameters baseParameters, 
            IRemoteServicesFactoryProvider remoteServicesFactoryProvider, 
            ISystemStatusRemoteService systemStatusRemoteService,
            IMvxJsonConverter jsonConverter, 
            IMapper<CurrencyCode, Currency?> salCurrencyMapper,
            ITimerFactory timerFactory, 
            IPhoneNumberFormatter phoneNumberFormatter,
            ICurrencyInfoService currencyInfoService, 
            IPinOverlayService pinOverlayService):
            base(baseParameters)
        {
            _remoteServicesFactoryProvider = remoteServicesFactoryProvider ?? throw new ArgumentNullException(nameof(remoteServicesFactoryProvider));
            _pinOverlayService = pinOverlayService ?? throw new ArgumentNullException(nameof(pinOverlayService));
            // jsonConverter and timerFactory are stored without a null check. A null timerFactory
            // surfaces only when InitializeTimers calls CreateTimer.
            _jsonConverter = jsonConverter;
            _salCurrencyMapper = salCurrencyMapper ?? throw new ArgumentNullException(nameof(salCurrencyMapper));
            _phoneNumberFormatter = phoneNumberFormatter ?? throw new ArgumentNullException(nameof(phoneNumberFormatter));
            _currencyInfoService = currencyInfoService ?? throw new ArgumentNullException(nameof(currencyInfoService));
            // MvxMessenger keeps subscriptions only while their tokens stay referenced, so the
            // tokens are held until ReleaseResources unsubscribes them.
            _balanceChanged = Messenger.SubscribeOnMainThread<BalanceChangedMessage>(UpdateHistory);
            _aliasChanged = Messenger.SubscribeOnMainThread<AliasChangedMessage>(OnAliasChanged);
            _timerFactory = timerFactory;
        }

        /// <summary>
        /// Does nothing; the loading work lives in Initialize.
        /// </summary>
        public async Task Init()
        {

        }

        /// <summary>
        /// Handles a balance change on the main thread. It waits for the shared semaphore and
        /// reloads the newest item unless a tail load is running. It then notifies OnUpdateHistory
        /// and, in the foreground, restarts the timers. Errors go to ExceptionHandle, and the
        /// semaphore is released in finally.
        /// </summary>
        private async void UpdateHistory(BalanceChangedMessage msg)
        {
            try
            {
                await timerSemaphore.WaitAsync();
                _isUpdatingHistory = true;
                if (!IsRefreshingTail)
                {

                    Mvx.Trace("Making request");
                    await Transactions.LoadFirstItemAsync();

                    OnUpdateHistory?.Invoke();

                    if (_isInForeground)
                    {
                        RunTimers();
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionHandle(ex);
            }
            finally
            {
                timerSemaphore.Release();
                Mvx.Trace("Releasing");
                _isUpdatingHistory = false;
            }
        }

        /// <summary>
        /// Raised only after LoadFirstItemAsync completes without throwing.
        /// </summary>
        public event Action OnUpdateHistory;

        private void OnAliasChanged(AliasChangedMessage msg)
        {
            // ToList takes a snapshot before the cells are renamed. Only outbound cells whose
            // recipient equals the changed address get the new alias.
            foreach (var t in Transactions.Where(tc => tc.TransactionType == TransactionType.Outbound).Where(tc => tc.Transaction.Recipient.Equals(msg.Address)).ToList())
                t.Recepient = msg.NewAlias;
        }

        /// <summary>
        /// Paging callback for the InfiniteScrollCollection. It requests pageSize transactions
        /// after skip, for example skip 20 and ItemsHistory_Take. Each result is wrapped in a cell
        /// that gets the wait time, the recommended confirmations, RefreshItem as its refresh hook
        /// and this view model.
        /// </summary>
        private async Task<IEnumerable<TransactionCellViewModel>> GetCellViewModelsAsync(int skip, int pageSize, CancellationToken ct, bool startUpdateTimer = true)
        {
            var cellViewModels = new List<TransactionCellViewModel>();

            try
            {
                var transactions = await _transactionsHistoryRemoteService.GetTransactionsHistorySeveralAccountsAsync(skip, pageSize, new[] {CurrencyCode.RUB}, ct);

                // If the service returns null, the ?. makes cellViewModels null, and null is
                // returned instead of the empty list.
                cellViewModels = transactions?.Select(s => new TransactionCellViewModel(s, _maximumWaitTime, _confirmationsRecommended, startUpdateTimer, TextSource, Transactions.RefreshItem, _currencyInfoService, this)).ToList();
            }
            catch (Exception ex)
            {
                // A ServerAccessException is passed to the base handler and swallowed, so the page
                // comes back empty. Every other exception propagates to the collection.
                if (ex is ServerAccessException serverAccessExceptionEx)
                {
                    HandleServerAccessException(serverAccessExceptionEx);
                }
                else
                {
                    throw;
                }
            }
            return cellViewModels;
        }

        /// <summary>
        /// Rebuilds the list under the shared semaphore. The steps run in order: fresh timers and
        /// per-currency services; settings refresh; a new manual-update token; a reset collection;
        /// wait-time and confirmation values; stopping timers from earlier runs; loading the first
        /// page; starting the timers. Any failure goes to ExceptionHandle(ex, true), and IsLoading
        /// and the semaphore are reset in finally.
        /// </summary>
        public async Task Initialize()
        {
            // We should wait for the completion of any Main View timer working
            await timerSemaphore.WaitAsync();

            try
            {
                // Replaces both timer fields with new instances before anything can start them.
                InitializeTimers();
                // Must come before any load, because GetCellViewModelsAsync uses the service
                // fields set here.
                InitializeRemoteServices();

                IsLoading = true;

                ResetServerAccessExceptionsGroupId();

                await _settingsService.UpdateSettingsAsync(TransactionHistoryCryptoCurrency);

                _ctsManualUpdate = new CancellationTokenSource();

                // Drops the old collection. The next read of Transactions builds an empty one with
                // the LoadingChanged handler attached.
                Transactions = null;

                _maximumWaitTime = await _systemStatusRemoteService.GetMaximumWaitTime(_salCurrencyMapper.ToEntity(TransactionHistoryCryptoCurrency));

                _confirmationsRecommended = _settingsService.ConfirmationsRecommended;

                if (!_runOnce) StopTimers();
                else _runOnce = false;

                // This read builds the new collection, and LoadMoreItemsAsync fetches its first
                // page through GetCellViewModelsAsync.
                await Transactions.LoadMoreItemsAsync();

                RunTimers();
            }
            catch (Exception ex)
            {
                ExceptionHandle(ex, true);
            }
            finally
            {
                IsLoading = false;
                timerSemaphore.Release();
            }
        }

        /// <summary>
        /// Resolves the transaction-history and system-status services for the current currency.
        /// Initialize calls it again after a currency change.
        /// </summary>
        private void InitializeRemoteServices()
        {
            var remoteServices = _remoteServicesFactoryProvider.Provide(_salCurrencyMapper.ToEntity(TransactionHistoryCryptoCurrency));
            _transactionsHistoryRemoteService = remoteServices.TransactionsHistoryRemoteService;
            _systemStatusRemoteService = remoteServices.SystemStatusRemoteService;
        }

        /// <summary>
        /// A null backing field is filled lazily. A read of a non-empty list that is out of order
        /// replaces it with a new collection sorted newest first by the parsed Date; a list in
        /// order stays, so a page loading into it is kept. The new collection gets no
        /// LoadingChanged handler, and a Date that DateTime.Parse cannot read throws here.
        /// </summary>
        public InfiniteScrollCollection<TransactionCellViewModel> Transactions
        {
            get
            {
                if (_transactions == null)
                {
                    InitializeTransactions();
                }

                if (_transactions != null && _transactions.Count > 0)
                {
                    // We need to sort 
                    var sortedTransactions = _transactions.OrderByDescending(transaction => DateTime.Parse(transaction.Date));
                    // The page size must match the one in InitializeTransactions so paging
                    // offsets stay consistent.
                    if (!sortedTransactions.SequenceEqual(_transactions))
                        _transactions = new InfiniteScrollCollection<TransactionCellViewModel>(GetCellViewModelsAsync, UpdateTransaction, ShowError, Constants.ItemsHistory_Take, sortedTransactions);
                }
                return _transactions;
            }
            set
            {
                // Setting null makes the next read rebuild the collection lazily.
                _transactions = value;
                RaisePropertyChanged(() => Transactions);
            }
        }

        /// <summary>
        /// A new command is created on every read of the property.
        /// </summary>
        public ICommand RefreshTailCommand => new MvxCommand(DoRefreshTail);

        private void DoRefreshTail()
        {
            LoadMore();
        }

        /// <summary>
        /// Returns true when the user confirms with the OK button.
        /// </summary>
        private async Task<bool> AskBlockchainInfoConfirmation()
        {
            var message = TextSource.GetText("ShowBlockchainInfoQuestion");
            var ok_text = TextSource.GetText("ShowBtn");
            var cancel_text = TextSource.GetText("CancelBtn");
            var config = new ConfirmConfig
            {
                Message = message,
                OkText = ok_text,
                CancelText = cancel_text
            };

            return await UserDialogs.ConfirmAsync(config);
        }

        private Task<bool> ShowCancelTransactionDialog()
        {
            var config = new ConfirmConfig
            {
                Message = TextSource.GetText("CancelTransactionQuestion"),
                OkText = TextSource.GetText("Yes"),
                CancelText = TextSource.GetText("No")
            };

            return UserDialogs.ConfirmAsync(config);
        }

        /// <summary>
        /// Also raises IsNotRefreshingTail, so bindings to either property stay in step.
        /// </summary>
        public bool IsRefreshingTail
        {
            get => _isRefreshingTail;
            set
            {
                _isRefreshingTail = value;
                RaisePropertyChanged(() => IsRefreshingTail);
                RaisePropertyChanged(() => IsNotRefreshingTail);
            }
        }

        public bool IsNotRefreshingTail => !_isRefreshingTail;

        /// <summary>
        /// Loads the next page unless a tail load is already running. It does not take the shared
        /// semaphore. Errors go to ExceptionHandle(e, true), and IsLoading is cleared either way.
        /// </summary>
        public virtual async void LoadMore() 
        { 
            try 
            { 
                if (!IsRefreshingTail)
                {
                    Mvx.Trace("Making request");
                    await Transactions.LoadMoreItemsAsync(); 
                }
            }
            catch (Exception e) 
            { 
                ExceptionHandle(e, true); 
            } 
            finally
            {
                Mvx.Trace("Releasing");
                IsLoading = false;
            }
        }

        /// <summary>
        /// Marks the view as foreground and rebuilds everything via Initialize, unless a
        /// balance-change reload is in progress.
        /// </summary>
        public async void OnReturnedFromBackground()
        {
            _isInForeground = true;

            if (!_isUpdatingHistory)
            {
                //The wait of timeInfo update semaphore is inside Initialize
                await Initialize();
            }
        }

        /// <summary>
        /// Under the semaphore, stops both timers but keeps them, so a later RunTimers can start
        /// them again.
        /// </summary>
        public async void OnMovedToBackground()
        {
            try
            {
                await timerSemaphore.WaitAsync();

                _isInForeground = false;
                StopTimers();
            }
            finally
            {
                timerSemaphore.Release();
            }
        }

        /// <summary>
        /// EnsureTimersInitialization recreates both timers if either was discarded. The IsWorking
        /// check keeps a running timer from being restarted.
        /// </summary>
        private void RunUpdateTimer()
        {
            EnsureTimersInitialization();

            lock (_updateTransactionsTimerLocker)
            {
                if (_updateTransactionsTimer != null && !_updateTransactionsTimer.IsWorking)
                {
                    _updateTransactionsTimer.Start(UpdateTimerIntervalMillis);
                }
            }
        }

        private void RunTimeElapsedTimer()
        {
            EnsureTimersInitialization();

            lock (_updateTimeElapsedTimerLocker)
            {
                if (_updateTimeElapsedTimer != null && !_updateTimeElapsedTimer.IsWorking)
                {
                    _updateTimeElapsedTimer.Start(UpdateTimeElapsedTimerIntervalMillis);
                }
            }
        }

        /// <summary>
        /// With setTimerToNull the timer is also discarded. The next Run call then recreates both
        /// timers through EnsureTimersInitialization.
        /// </summary>
        private void StopUpdateTimer(bool setTimerToNull = false)
        {
            lock (_updateTransactionsTimerLocker)
            {
                if (_updateTransactionsTimer != null)
                {
                    if (_updateTransactionsTimer.IsWorking)
                    {
                        _updateTransactionsTimer.Stop();
                    }

                    if (setTimerToNull)
                    {
                        _updateTransactionsTimer = null;
                    }
                }
            }
        }

        private void StopTimeElapsedTimer(bool setTimerToNull = false)
        {
            lock (_updateTimeElapsedTimerLocker)
            {
                if (_updateTimeElapsedTimer != null)
                {
                    if (_updateTimeElapsedTimer.IsWorking)
                    {
                        _updateTimeElapsedTimer.Stop();
                    }

                    if (setTimerToNull)
                    {
                        _updateTimeElapsedTimer = null;
                    }
                }
            }
        }

        private void StopTimers()
        {
            StopUpdateTimer();
            StopTimeElapsedTimer();
        }

        private void RunTimers()
        {
            RunUpdateTimer();
            RunTimeElapsedTimer();
        }

        /// <summary>
        /// Update callback for the collection. It copies the new data into the existing cell, so
        /// the cell instance and its bindings are kept.
        /// </summary>
        private void UpdateTransaction(TransactionCellViewModel oldTransaction, TransactionCellViewModel newTransaction)
        {
            oldTransaction.Transaction = newTransaction.Transaction;
        }

        /// <summary>
        /// Tick of the 1-second timer. It reads Transactions through the getter, which may first
        /// replace the collection with a re-sorted one.
        /// </summary>
        private async Task UpdateTimeElapsed()
        {
            foreach(var transaction in Transactions)
            {
                transaction.DecreaseElapsedTime();
            }
        }


        /// <summary>
        /// Passes the tapped cell's transaction to SelectTransaction. A null cell throws here.
        /// </summary>
        public ICommand SelectTransactionCommand => new MvxCommand<TransactionCellViewModel>( cell =>
        {
            SelectTransaction(cell.Transaction);
        }
            );

        /// <summary>
        /// Navigates to the web view with TxId and the page URL only if the user confirms.
        /// </summary>
        private async Task StartBlockchainInfoShowing(TransactionInfo transaction)
        {
            var result = await AskBlockchainInfoConfirmation();
            if (result)
            {
                var navObject = new WebTransactionInfoNavObject()
                {
                    TransactionId = transaction.TxId,
                    TransactionPageUrl = transaction.TransactionPageUrl
                };

                ShowViewModel<WebTransactionInfoViewModel>(navObject);
            }
        }

        /// <summary>
        /// Returns at once if another command is being handled. The cell is found by TxKey. After
        /// confirmation the transaction is removed remotely, the cell is marked "invalid" and the
        /// list is force-refreshed.
        /// </summary>
        private async Task StartTransactionCancellation(TransactionInfo transaction)
        {
            if (!TrySetCommandHandlingFlagToTrue())
            {
                return;
            }

            var cancelTransaction = Transactions.FirstOrDefault(t => t.Transaction.TxKey == transaction.TxKey);

            try
            {
                IsLoading = true;
                var result = await ShowCancelTransactionDialog();
                if (result && cancelTransaction != null)
                {
                    await _transactionsHistoryRemoteService.RemoveTransaction(transaction);
                    cancelTransaction.Status = "invalid";

                    Transactions.ForceRefresh();
                }
            }
            catch (WrongTransactionStatusException)
            {
                var actualTransaction = await _transactionsHistoryRemoteService.GetOutboundTransaction(transaction.Id);
                if (cancelTransaction != null)
                {
                    var cancelTransactionEx = cancelTransaction;
                    cancelTransactionEx.Transaction = actualTransaction;
                    Transactions.RefreshItem(cancelTransaction, cancelTransactionEx);
                }
            }
            finally
            {
                // Clears the loading state and the command flag on every path, including a
                // returned-early dialog refusal.
                IsLoading = false;
                SetCommandHandlingFlagToFalse();
            }
        }
        private void CancelManualUpdate()
        {
            _ctsManualUpdate.Cancel();
        }

        /// <summary>
        /// Each manual update gets its own token source, whose token UpdateAsync passes to the
        /// collection's Update.
        /// </summary>
        private async Task DoManualUpdateAsync()
        {
            _ctsManualUpdate = new CancellationTokenSource();
            await UpdateAsync(_ctsManualUpdate.Token);
        }

        /// <summary>
        /// Cancels any manual update and pauses the 5-second timer while the cancellation dialog is
        /// open. The elapsed-time timer keeps running.
        /// </summary>
        private void StopAllTransactionsUpdates()
        {
            CancelManualUpdate();
            StopUpdateTimer();
        }

        private async Task UpdateAsync(CancellationToken ct)
        {
            await Transactions.Update(ct);
        }

        public async Task<string> FormatToInternationalAsync(string phoneNumber)
        {
            return await _phoneNumberFormatter.FormatToInternationalAsync(phoneNumber);
        }

        /// <summary>
        /// Routes a tapped transaction. Rewards and gifts do nothing. An inbound terminal payment
        /// still "confirmed_pending" triggers a manual refresh. An inbound card payment that is not
        /// CreditCardNonReccurentFromFpp opens the card screen. Inbound Bitcoin or Litecoin
        /// blockchain transfers show the internal notice or the blockchain-info prompt. Outbound
        /// transfers are handled by TransferType.
        /// </summary>
        public async void SelectTransaction(TransactionInfo transaction)
        {
            if (transaction.PaymentType == PaymentTypeCollection.Reward || transaction.PaymentType == PaymentTypeCollection.Gift)
            {
                return;
            }

            FundNavigation navObject = new FundNavigation
            {
                TransactionInfo = _jsonConverter.SerializeObject(transaction)
            };

            if (transaction.TransactionType == FennoVex.ApiShared.DTO.TransactionType.Inbound)
            {
                if (transaction.PaymentType == PaymentTypeCollection.Terminal &&
                    transaction.Status == "confirmed_pending")
                {
                    CancelManualUpdate();
                    await DoManualUpdateAsync();
                }
                else if (transaction.PaymentType == PaymentTypeCollection.CreditCard &&
                         transaction.TransferType != TransferTypes.CreditCardNonReccurentFromFpp)
                {
                    ShowViewModel<BankCardViewModel>(navObject);
                }
                else if( ((long)transaction.Currency == (long)CurrencyCode.Bitcoin) ||
                        ((long)transaction.Currency == (long)CurrencyCode.Litecoin))
                {
                    if(transaction.TransferType == TransferTypes.BlockchainInbound)
                    {
                        if(IsInternalBlockchainOperation(transaction))
                        {
                            await ShowInternalBlockChainNotification();
                        }else if(!string.IsNullOrWhiteSpace(transaction.TransactionPageUrl) && !string.IsNullOrWhiteSpace(transaction.TransactionPageUrl))
                        {
                            await StartBlockchainInfoShowing(transaction);
                        }
                    }
                }
            }
            else
            {
                // Example for an outbound Blockchain transfer: an empty TxId shows the internal
                // notice; a status other than "confirmed" triggers a manual refresh; "confirmed"
                // with a page URL offers the blockchain info.
                switch (transaction.TransferType)
                {
                    //Blockchain
                    case TransferTypes.Blockchain:
                        {
                            if (IsInternalBlockchainOperation(transaction))
                            {
                                await ShowInternalBlockChainNotification();
                            }
                            else if (transaction.Status != "confirmed")
                            {
                                CancelManualUpdate();
                                await DoManualUpdateAsync();
                            }
                            else if (!string.IsNullOrWhiteSpace(transaction.TransactionPageUrl) &&
                                     !string.IsNullOrWhiteSpace(transaction.TransactionPageUrl))
                            {
                                await StartBlockchainInfoShowing(transaction);
                            }
                            break;
                        }
                    //FppFundViaP2PWires
                    //AchToCoiniServTo3rdParty
                    case TransferTypes.FppFundViaP2PWires:
                    case TransferTypes.AchToCoiniServTo3rdParty:
                        {
                            // Only transfers in status "new" offer cancellation. The update timer
                            // restarts afterwards even if cancellation failed, because the
                            // exception is caught first.
                            if (transaction.Status == "new")
                            {
                                StopAllTransactionsUpdates();
                                try
                                {
                                    await StartTransactionCancellation(transaction);
                                }
                                catch (Exception ex)
                                {
                                    ExceptionHandle(ex, true);
                                }
                                RunUpdateTimer();
                            }

                            break;
                        }
                }
            }
        }

        private async Task ShowInternalBlockChainNotification()
        {
            var config = new AlertConfig
            {
                Message = TextSource.GetText("NotBlockchainTransaction"),
                OkText = TextSource.Global.GetText("Ok")
            };

            await UserDialogs.AlertAsync(config);
        }

        /// <summary>
        /// A transaction with no TxId is treated as internal, with no blockchain record to show.
        /// </summary>
        private bool IsInternalBlockchainOperation(TransactionInfo transaction)
        {
            return string.IsNullOrEmpty(transaction.TxId);
        }

        /// <summary>
        /// Under the semaphore, stops and discards both timers, detaches the loading handler and
        /// unsubscribes both messages. Reading Transactions here builds a collection if none
        /// exists, and that attaches the handler the same statement then removes.
        /// </summary>
        public override async void ReleaseResources()
        {
            try
            {
                await timerSemaphore.WaitAsync();

                base.ReleaseResources();

                _isUpdatingHistory = false;
                _runOnce = false;

                StopUpdateTimer(true);
                StopTimeElapsedTimer(true);

                Transactions.LoadingChanged -= HandleLoadingChanged;

                if (_balanceChanged != null)
                    Messenger.Unsubscribe<BalanceChangedMessage>(_balanceChanged);
                _balanceChanged = null;
                if (_aliasChanged != null)
                    Messenger.Unsubscribe<AliasChangedMessage>(_aliasChanged);
                _aliasChanged = null;
            }
            finally
            {
                timerSemaphore.Release();
            }
        }

        /// <summary>
        /// Stored in the settings service. Initialize uses it to pick the remote services and the
        /// wait time.
        /// </summary>
        public Currency TransactionHistoryCryptoCurrency
        {
            get => _settingsService.TransactionHistoryCryptoCurrency;
            set
            {
                _settingsService.TransactionHistoryCryptoCurrency = value;
                RaisePropertyChanged(() => TransactionHistoryCryptoCurrency);
            }
        }

        /// <summary>
        /// Unlike the other commands, this one is created once and cached.
        /// </summary>
        public ICommand ChangeCurrencyCommand
        {
            get
            {
                _changeCurrencyCommand = _changeCurrencyCommand ?? new MvxCommand<Currency>(ChangeCurrency);
                return _changeCurrencyCommand;
            }
        }

        /// <summary>
        /// Discards the timers under the semaphore and releases it before calling Initialize.
        /// Initialize waits on the same non-reentrant SemaphoreSlim, so holding it there would
        /// deadlock.
        /// </summary>
        async void ChangeCurrency(Currency currency)
        {
            if (!TrySetCommandHandlingFlagToTrue())
            {
                return;
            }

            try
            {
                await timerSemaphore.WaitAsync();

                StopUpdateTimer(true);
                StopTimeElapsedTimer(true);
            }
            finally
            {
                timerSemaphore.Release();
            }

            try
            {
                TransactionHistoryCryptoCurrency = currency;
                await Initialize();
            }
            finally
            {
                SetCommandHandlingFlagToFalse();
            }
        }

        /// <summary>
        /// Builds an empty collection with the paging callback, the per-item update callback,
        /// ShowError and the ItemsHistory_Take page size. The Transactions read on the next line
        /// returns this same instance, because an empty list is not re-sorted.
        /// </summary>
        private  async void InitializeTransactions()
        {
            _transactions = new InfiniteScrollCollection<TransactionCellViewModel>(GetCellViewModelsAsync, UpdateTransaction, ShowError, Constants.ItemsHistory_Take, null);
            Transactions.LoadingChanged += HandleLoadingChanged;
        }

        /// <summary>
        /// Forwards the collection's loading state to IsRefreshingTail.
        /// </summary>
        private void HandleLoadingChanged(bool isLoading)
        {
            IsRefreshingTail = isLoading;
        }

    

        /// <summary>
        /// Recreates both timers if either one is missing.
        /// </summary>
        private void EnsureTimersInitialization()
        {
            if (_updateTransactionsTimer == null || _updateTimeElapsedTimer == null)
            {
                InitializeTimers();
            }
        }

        /// <summary>
        /// Takes the two timer locks in a fixed order; every other method holds only one of them.
        /// The update timer runs UpdateAsync, and the elapsed timer runs UpdateTimeElapsed.
        /// </summary>
        private void InitializeTimers()
        {
            lock (_updateTransactionsTimerLocker)
            {
                lock (_updateTimeElapsedTimerLocker)
                {
                    UpdateTransactionsFunc = async (CancellationToken ct) => await UpdateAsync(ct);
                    _updateTransactionsTimer = _timerFactory.CreateTimer(UpdateTransactionsFunc);

                    UpdateTimeElapsedFunc = async (CancellationToken ct) => await UpdateTimeElapsed();
                    _updateTimeElapsedTimer = _timerFactory.CreateTimer(UpdateTimeElapsedFunc);
                }
            }
        }

        //Overriden to prevent alert message when overlay is active

        public override async Task ShowError(Exception ex)
        {
            // This method is also the collection's error callback, so paging errors are hidden
            // while the overlay is active as well.
            if (!_pinOverlayService.IsActive)
            {
                await base.ShowError(ex);
            }
        }

    }
}
