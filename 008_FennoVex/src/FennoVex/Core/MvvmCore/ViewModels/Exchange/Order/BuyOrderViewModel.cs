/*
 * Drives the screen for a pending buy order. Init loads the current exchange transaction from the
 * exchange service, fills the wallet, code phrase and amount properties, and only then subscribes
 * to order status messages. Two countdown timers limit the wait. The global timer runs from
 * construction and cancels the order as failed when it finishes. The loader timer starts only
 * after the user reports payment, and cancels the same way if no status has arrived. A matching
 * status message, a cancel, a timer expiry and ReleaseResources each stop both timers and drop the
 * subscription.
 */
using FennoVex.Core.BLL.Abstraction.Models;
using FennoVex.Core.MvvmCore;
using FennoVex.Core.MvvmCore.Controls;
using FennoVex.Core.MvvmCore.Messages;
using FennoVex.Core.MvvmCore.ViewModels.Navigation;
using MvvmCross.Core.ViewModels;
using MvvmCross.Plugins.Messenger;

namespace FennoVex.Core.MvvmCore.ViewModels.Exchange.Order
{
    using FennoVex.Core.AL.Abstraction;
    using FennoVex.Core.BLL.Abstraction.Services.Exchange.Order;
    using System;
    using System.Threading.Tasks;

    public class BuyOrderViewModel : BaseViewModel
    {
        private string _cryptoCurrency;
        private string _summ;
        private decimal _cryptoBalance;
        /// <summary>
        /// Set to (0, 30) and started only by PaidAsync; it limits how long the loader waits for a
        /// status after the user reports payment.
        /// </summary>
        private readonly CountDownTimer _loaderTimer;
        /// <summary>
        /// Set to (5, 0) and started in the constructor, so its countdown also covers the time Init
        /// spends loading the transaction.
        /// </summary>
        private readonly CountDownTimer _globalTimer;
        /// <summary>
        /// Filled from the loaded transaction; OrderStatusMessageHandler ignores status messages
        /// whose order id differs from this one.
        /// </summary>
        private int _orderId;
        private IMvxCommand _cancelCommand;
        private IMvxCommand _copyWalletCommand;
        private IMvxCommand _copyCodePhrase;
        private IMvxCommand _paidCommand;
        private IClipboardService _clipboardService;
        private IExchangeService _exchangeService;
        /// <summary>
        /// Null whenever no subscription is active; the subscribe and unsubscribe helpers test it,
        /// so repeated calls neither add a second subscription nor unsubscribe twice.
        /// </summary>
        private MvxSubscriptionToken _orderStatusToken;

        public BuyOrderViewModel(ConstructorParameters baseParameters,
                                 IClipboardService clipboardService,
                                 IExchangeService exchangeService) : base(baseParameters)
        {
            _clipboardService = clipboardService ?? throw new ArgumentNullException(nameof(clipboardService));
            _exchangeService = exchangeService ?? throw new ArgumentNullException(nameof(exchangeService));

            _globalTimer = new CountDownTimer();
            _globalTimer.SetTime(5, 0);
            _globalTimer.Start();
            _globalTimer.TimeChanged += () =>
            {
                // Copies the timer's remaining-time text into the bound Time property on each
                // change, so the view shows the countdown.
                Time = _globalTimer.TimeLeftStr;

            };
            _globalTimer.CountDownFinished += async () =>
            {
                // Expiry passes failed = true, so the screen ends on WrongTransactionViewModel.
                await CancelAsync(true);
            };
            _loaderTimer = new CountDownTimer();
            _loaderTimer.SetTime(0, 30);
            _loaderTimer.CountDownFinished = LoaderTimeFinished;
        }

        private string _qiwiWallet;
        private string _codePhrase;
        private string _time;

        /// <summary>
        /// Public entry point for navigation; it awaits Initialize.
        /// </summary>
        public async Task Init()
        {
            await Initialize();
        }

        private async Task Initialize()
        {
            try
            {
                // If this call throws, the error goes to ExceptionHandle and the status
                // subscription is never made, so only a timer expiry or a cancel can then leave
                // the screen.
                var transaction = await _exchangeService.GetExchangeTransaction();

                _orderId = transaction.OrderId;
                CryptoBalance = transaction.BuyerAmount;
                // The currency label is fixed here and is not read from the transaction.
                CryptoCurrency = "BTC";
                QiwiWallet = transaction.ExternalAddress;
                CodePhrase = transaction.Password;
                // Uses the current culture's N2 format, e.g. 1234.5 becomes "1,234.50" where the
                // group separator is a comma.
                Summ = transaction.TransactionAmount.ToString("N2");


                // Subscribing after _orderId is assigned means the handler compares incoming ids
                // against the real order id, not the default 0.
                SubscribeOrderStatusMessage();
            }
            catch (Exception e)
            {
                ExceptionHandle(e);
            }
        }

        private void SubscribeOrderStatusMessage()
        {
            if (_orderStatusToken == null)
            {
                // Delivered on the main thread because the handler changes IsLoading and
                // navigates.
                _orderStatusToken = Messenger.SubscribeOnMainThread<PurchaseOrderStatusMessage>(OrderStatusMessageHandler);
            }
        }

        private void UnsubscribeOrderStatusMessage()
        {
            if (_orderStatusToken != null)
            {
                Messenger.Unsubscribe<PurchaseOrderStatusMessage>(_orderStatusToken);
                _orderStatusToken = null;
            }
        }

        /// <summary>
        /// On Android it shows ExchangeViewModel with ReturnToRoot set. On other platforms it
        /// clears the navigation stack before showing it.
        /// </summary>
        private void ShowExchangeViewModel()
        {
            if (SystemService.Platform == ApiShared.ClientPlatform.Android)
            {
                var navigation = new ExchangeNavigation
                {
                    ReturnToRoot = true
                };

                ShowViewModel<ExchangeViewModel>(navigation);
            }
            else
            {
                this.ClearStackAndShowViewModel<ExchangeViewModel>();
            }
        }

        private void OrderStatusMessageHandler(PurchaseOrderStatusMessage message)
        {
            if (message.PurchaseOrderStatus.OrderId != _orderId)
            {
                return;
            }

            // Stopping the timers first keeps a later loader or global expiry from cancelling an
            // order whose status has already arrived.
            StopTimers();

            IsLoading = false;

            // Completed returns to the exchange screen; any other status is treated as a failure.
            if (message.PurchaseOrderStatus.Status == ExchangeOrderTransactionStatus.Completed)
            {
                ShowExchangeViewModel();
            }
            else
            {
                ShowViewModel<WrongTransactionViewModel>();
            }

            UnsubscribeOrderStatusMessage();
        }

        public IMvxCommand CopyWalletCommand
        {
            get
            {
                // Created on first access and cached, so bindings receive the same command
                // instance each time.
                _copyWalletCommand = _copyWalletCommand ?? new MvxCommand(CopyWalletAsync);

                return _copyWalletCommand;
            }
        }

        public IMvxCommand PaidCommand
        {
            get
            {
                _paidCommand = _paidCommand ?? new MvxCommand(async () => await PaidAsync());

                return _paidCommand;
            }
        }

        public IMvxCommand CopyCodePhraseCommand
        {
            get
            {
                _copyCodePhrase = _copyCodePhrase ?? new MvxCommand(CopyCodePhraseAsync);

                return _copyCodePhrase;
            }
        }

        public IMvxCommand CancelCommand
        {
            get
            {
                // A user cancel passes failed = false, so after cancelling it returns to the
                // exchange screen instead of the error screen.
                _cancelCommand = _cancelCommand ?? new MvxCommand(async () => await CancelAsync(false));

                return _cancelCommand;
            }
        }

        public decimal CryptoBalance
        {
            get => _cryptoBalance;
            set
            {
                _cryptoBalance = value;
                RaisePropertyChanged(() => CryptoBalance);
            }
        }

        public string CryptoCurrency
        {
            get => _cryptoCurrency;
            set
            {
                _cryptoCurrency = value;
                RaisePropertyChanged(() => CryptoCurrency);
            }
        }

        public string QiwiWallet
        {
            get => _qiwiWallet;
            set
            {
                _qiwiWallet = value;
                RaisePropertyChanged(() => QiwiWallet);
            }
        }

        public string CodePhrase
        {
            get => _codePhrase;
            set
            {
                _codePhrase = value;
                RaisePropertyChanged(() => CodePhrase);
            }
        }

        public string Time
        {
            get => _time;
            set
            {
                _time = value;
                RaisePropertyChanged(() => Time);
            }
        }

        public string Summ
        {
            get => _summ;
            set
            {
                _summ = value;
                RaisePropertyChanged(() => Summ);
            }
        }

        #region Methods

        /// <summary>
        /// ShowInfo runs only after the copy task completes.
        /// </summary>
        private async void CopyWalletAsync()
        {
            await _clipboardService.CopyToClipboard(QiwiWallet);

            ShowInfo(TextSource.GetText("QIWIWalletIsCopied"));
        }

        private async void CopyCodePhraseAsync()
        {
            await _clipboardService.CopyToClipboard(CodePhrase);

            ShowInfo(TextSource.GetText("CodePhraseIsCopied"));
        }

        /// <summary>
        /// The default of true is what LoaderTimeFinished relies on, so a loader expiry ends on the
        /// error screen.
        /// </summary>
        private async Task CancelAsync(bool failed = true)
        {
            // Unsubscribing and stopping the timers before the service call means a status message
            // or expiry that comes during the cancel does not start a second navigation.
            UnsubscribeOrderStatusMessage();
            StopTimers();

            if (IsLoading)
            {
                IsLoading = false;
            }

            try
            {
                await _exchangeService.CancelExchangeTransaction();
            }
            catch (Exception e)
            {
                ExceptionHandle(e);
            }
            finally
            {
                // Runs in finally, so the user leaves this screen even when the cancel call
                // throws; ExceptionHandle has already seen the error by then.
                if (failed)
                {
                    ShowViewModel<WrongTransactionViewModel>();
                }
                else
                {
                    ShowExchangeViewModel();
                }
            }
        }

        public string WebsiteLinkWord
        {
            get { return TextSource.GetText("WebsiteLinkWord"); }
        }

        public string MobileLinkWord
        {
            get { return TextSource.GetText("MobileLinkWord"); }
        }

        public string RuleTwoText
        {
            get { return TextSource.GetText("RuleTwo"); }
        }

        /// <summary>
        /// Called when the loader timer finishes without a matching status having stopped it; it
        /// clears the loader and cancels as failed.
        /// </summary>
        private async void LoaderTimeFinished()
        {
            IsLoading = false;
            await CancelAsync();
        }

        /// <summary>
        /// The global timer is paused rather than stopped, and the 30-unit loader timer takes over.
        /// Exceptions from the confirmation call are discarded. The wait therefore ends only
        /// through a matching status message, a user cancel or the loader timer's expiry.
        /// </summary>
        private async Task PaidAsync()
        {
            IsLoading = true;

            _globalTimer.Pause();
            _loaderTimer.Start();

            try
            {
                await _exchangeService.ConfirmManuallyBuying();
            }
            catch 
            {
            }
        }

        private void StopTimers()
        {
            // Each timer is stopped only if its IsRunnign flag is set, so this can run from any
            // path, whether or not PaidAsync ever started the loader.
            if (_loaderTimer.IsRunnign)
            {
                _loaderTimer.Stop();
            }

            if (_globalTimer.IsRunnign)
            {
                _globalTimer.Stop();
            }
        }

        /// <summary>
        /// Teardown path: it stops both timers, clears the loader and drops the status subscription
        /// before the base release, so neither timers nor messages act on this view model
        /// afterward.
        /// </summary>
        public override void ReleaseResources()
        {
            StopTimers();

            if (IsLoading)
            {
                IsLoading = false;
            }

            UnsubscribeOrderStatusMessage();

            base.ReleaseResources();
        }
        #endregion
    }
}
