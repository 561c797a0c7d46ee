/*
 * Drives the exchange screen: a live list of crypto-for-fiat orders, the user's crypto and fiat
 * balances, and the entry points for buying, placing, editing or cancelling a sell order. Init
 * runs Initialize under the shared initialization semaphore, and ReleaseResources undoes that
 * setup under the same semaphore, so the two never overlap. Initialize loads currency formats,
 * settings and both fee models, then attaches to the exchange service's order events and starts
 * its updates. Order events rebuild or patch the lock-guarded Orders collection. A native timer
 * refreshes balances and is paused while a dialog is open or the app is in the background. Dialog
 * results come back as messenger messages, subscribed just before a dialog opens and usually
 * dropped once handled.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using FennoVex.ApiShared;
using FennoVex.ApiShared.DTO;
using FennoVex.Core.AL.Abstraction;
using FennoVex.Core.BLL.Abstraction;
using FennoVex.Core.BLL.Abstraction.Models;
using FennoVex.Core.Common;
using FennoVex.Core.MvvmCore;
using FennoVex.Core.BLL.Abstraction;
using FennoVex.Core.BLL.Abstraction.Models;
using FennoVex.Core.BLL.Abstraction.Services;
using FennoVex.Core.BLL.Abstraction.Services.Exchange.Order;
using FennoVex.Core.MvvmCore.Messages;
using FennoVex.Core.MvvmCore.Services;
using FennoVex.Core.MvvmCore.ViewModels.Exchange.Order;
using FennoVex.Core.MvvmCore.ViewModels.Navigation;
using FennoVex.Core.MvvmCore.ViewModels.QiwiWallet;
using FennoVex.Core.MvvmCore.ViewModels.QiwiWallet.Messages;
using FennoVex.Core.SAL.Abstraction.Exceptions;
using FennoVex.Core.SAL.Abstraction.Sevices;
using MvvmCross.Core.ViewModels;
using MvvmCross.Plugins.Messenger;

namespace FennoVex.Core.MvvmCore.ViewModels.Exchange
{
    public class ExchangeViewModel : BaseViewModel
    {
        /// <summary>
        /// Turns the app's Currency values into the CurrencyCode that currency formats and balance
        /// entries are keyed by.
        /// </summary>
        private readonly IMapper<CurrencyCode, Currency?> _salCurrencyMapper;
        private IExchangeService _exchangeService;
        private IFeeService _feeService;
        private IAccessTokenProvider _accessTokenProvider;
        private IBalanceListRemoteService _balanceListRemoteService;
        private IRatesService _ratesService;
        /// <summary>
        /// Each Tick reloads both balances; it runs only between StartBalanceTimer and
        /// StopBalanceTimer calls.
        /// </summary>
        private INativeTimer _balanceTimer;
        private readonly ISettingUpdater _commonSettingUpdater;

        /// <summary>
        /// Interval in seconds. It is the timer period, and ForceUpdateBalanceAsync multiplies it
        /// by 1000 to get the restart delay.
        /// </summary>
        private int _balanceTimerInterval = 30;

        private MvxObservableCollection<ExchangeOrderCellViewModel> _orders;
        private decimal _cryptoBalance;
        private decimal _fiatBalance;
        /// <summary>
        /// Fetched once in Initialize and read by every cell's total price: the inbound fee prices
        /// other users' orders and the outbound fee prices the user's own order.
        /// </summary>
        private FeeModel _inboundFeeModel;
        private FeeModel _outboundFeeModel;
        /// <summary>
        /// True when Orders holds no order of the current user. It is recomputed after every order
        /// event and set directly when the user's order is removed.
        /// </summary>
        private bool _isAvailablePlaceSellOrder;
        private bool _isBalanceLoading;
        private bool _isOrdersLoading;
        private CurrencyFormat _fiatCurrencyFormat;
        private CurrencyFormat _cryptoCurrencyFormat;
        private bool _returnToRoot;
        /// <summary>
        /// Serializes changes to Orders between the order event handler and RemoveUserSellOrder.
        /// </summary>
        private object _updateOrdersLocker = new object();
        /// <summary>
        /// Remainder of the user's order at the moment it was selected for editing, or zero for a
        /// new order. UpdateBalancesLocally subtracts the new amount from it to adjust the crypto
        /// balance.
        /// </summary>
        private decimal _oldSelectedUserOrderAmount;
        /// <summary>
        /// First external wallet address, or null when there are none. Its Id is sent with every
        /// create or edit request.
        /// </summary>
        private ExternalAddressInfo _wallet;

        /// <summary>
        /// Each token is non-null only while its subscription is active. The Subscribe methods test
        /// it so that repeated calls never register a second handler.
        /// </summary>
        private MvxSubscriptionToken _createEditOrderSubscriptionToken;
        private MvxSubscriptionToken _exchangeOrderBuyingSubscriptionToken;
        private MvxSubscriptionToken _dialogOpenSubscriptionToken;
        private MvxSubscriptionToken _dialogClosedSubscriptionToken;
        private MvxSubscriptionToken _openQIWIWalletBindingDialogSubscriptionToken;

        #region [ Commands ]

        private IMvxCommand _openSendFundsScreenCommand;
        private IMvxCommand _openAddCryptoFundsScreenCommand;
        private IMvxCommand _openAddFiatFundsScreenCommand;
        private IMvxCommand _openWithdrawFiatFundsScreenCommand;
        private IMvxCommand _selectOrderCommand;
        private IMvxCommand _openPlaceSellOrderCommand;

        #endregion

        #region [ Callbacks ]

        /// <summary>
        /// Set by the view; invoked with a prepared navigation model to open the purchase dialog
        /// for another user's order.
        /// </summary>
        public Action<OrderNavigation> OpenPurchaseOrderDialogAction { get; set; }

        /// <summary>
        /// Set by the view; ShowPurchaseResult passes the outcome of a purchase or cancellation
        /// through it.
        /// </summary>
        public Action<ResultPurchaseOrderNavigation> OrderBuyResultAction;

        public Action<OrderNavigation> OpenCreateOrderDialogAction { get; set; }
        public Action ScrollListToTop { get; set; }
        /// <summary>
        /// Invoked on the main thread after a single order is added, replaced or removed. A full
        /// list replacement does not invoke it.
        /// </summary>
        public Action ListUdpated { get; set; }
        /// <summary>
        /// Invoked when a wallet binding message arrives while placing a sell order.
        /// </summary>
        public Action OpenQIWIWalletBindingDialogAction;

        #endregion

        #region [ Constructor ]

        /// <summary>
        /// Every dependency is required, and a null one throws ArgumentNullException.
        /// </summary>
        public ExchangeViewModel(
            BaseViewModel.ConstructorParameters baseParameters,
            IExchangeService exchangeService,
            INativeTimer balanceTimer,
            IBalanceListRemoteService balanceListRemoteService,
            IMapper<CurrencyCode, Currency?> salCurrencyMapper,
            IFeeService feeService,
            IRatesService ratesService,
            IAccessTokenProvider accessTokenProvider,
            ISettingUpdater commonSettingUpdater) 
            : base(baseParameters)
        {
            _exchangeService = exchangeService ?? throw new ArgumentNullException(nameof(exchangeService));
            _accessTokenProvider = accessTokenProvider ?? throw new ArgumentNullException(nameof(accessTokenProvider));
            _balanceListRemoteService = balanceListRemoteService ?? throw new ArgumentNullException(nameof(balanceListRemoteService));
            _salCurrencyMapper = salCurrencyMapper ?? throw new ArgumentNullException(nameof(salCurrencyMapper));
            _balanceTimer = balanceTimer ?? throw new ArgumentNullException(nameof(balanceTimer));
            _feeService = feeService ?? throw new ArgumentNullException(nameof(feeService));
            _ratesService = ratesService ?? throw new ArgumentNullException(nameof(ratesService));
            _commonSettingUpdater = commonSettingUpdater ?? throw new ArgumentNullException(nameof(commonSettingUpdater));

            _orders = new MvxObservableCollection<ExchangeOrderCellViewModel>();

            // Attached once for the life of the view model. The handler passes the tick's
            // cancellation token so that a stopped timer can skip the refresh.
            _balanceTimer.Tick += async (sender, args) =>
            {
                await UdpateBalanceAsync(args.CancellationToken);
            };
        }

        #endregion

        #region [ Async methods ]

        /// <summary>
        /// Waiting on the semaphore keeps setup and ReleaseResources from interleaving when the
        /// screen is opened and closed in quick succession.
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

        /// <summary>
        /// Only copies ReturnToRoot from the navigation model; a null model leaves it false.
        /// </summary>
        public async Task Init(ExchangeNavigation nav)
        {
            if (nav != null)
            {
                ReturnToRoot = nav.ReturnToRoot;
            }
        }

        /// <summary>
        /// Stops order updates before detaching the handlers, then drops every message subscription
        /// and the timer. Any failure is routed to ExceptionHandle, and the semaphore is released
        /// in all cases.
        /// </summary>
        public override async void ReleaseResources()
        {
            await initalizationSemaphore.WaitAsync();

            try
            {
                await _exchangeService.StopUpdateOrdersAsync();

                _exchangeService.OrdersUpdated -= OrdersUpdatedEventHandler;
                _exchangeService.PurchaseOrderStatusUpdated -= PurchaseOrderStatusUpdatedEventHandler;
                _exchangeService.OnExceptionWasThrown -= HandleSignalRError;
                UnsubscribeCreateEditExchangeOrderMessage();
                UnsubscribeExchangeOrderBuyingMessage();
                UnsubscribeDialogClosedMessage();
                UnsubscribeDialogOpenMessage();

                StopBalanceTimer();

                base.ReleaseResources();
                
            }
            catch (Exception ex)
            {
                ExceptionHandle(ex);
            }
            finally
            {
                initalizationSemaphore.Release();
            }
        }

        public void ShowOrderBuyResultDialog(ResultPurchaseOrderNavigation nav)
        {
            ShowViewModel<OrderBuyResultViewModel, ResultPurchaseOrderNavigation>(nav);
        }

        public void ShowBuyDialog(OrderNavigation nav)
        {
            ShowViewModel<OrderBuyingViewModel, OrderNavigation>(nav);
        }

        /// <summary>
        /// A zero delay refreshes the balances immediately when the app comes back.
        /// </summary>
        public void OnReturnedFromBackground()
        {
            StartBalanceTimer(0);
        }

        public void OnMovedToBackground()
        {
            StopBalanceTimer();
        }

        /// <summary>
        /// All three loading flags go up here, but only IsLoading comes down at the end.
        /// IsOrdersLoading clears on the first order event, and IsBalanceLoading clears after a
        /// balance refresh. An exception at any step skips every later step and goes to
        /// ExceptionHandle.
        /// </summary>
        private async Task Initialize()
        {
            try
            {
                IsLoading = true;
                IsOrdersLoading = true;
                IsBalanceLoading = true;

                SubscribeDialogClosedMessage();
                SubscribeDialogOpenMessage();

                // The fiat side is fixed to the RUB format. The crypto format is looked up by the
                // mapped code of the app's current crypto currency.
                _fiatCurrencyFormat = CurrencyFormat.KnownFormats[CurrencyCode.RUB];
                _cryptoCurrencyFormat = CurrencyFormat.KnownFormats[_salCurrencyMapper.ToEntity(CurrentAppCryptoCurrency)];

                await UpdateSettings();
                // Both fees must be loaded before any order event is handled, because
                // CreateCellViewModel reads the Fee of each.
                _inboundFeeModel = await RetrieveFeeAsync(true);
                _outboundFeeModel = await RetrieveFeeAsync(false);

                // The handlers are attached before updates start so that the first batch the
                // service raises reaches them.
                _exchangeService.OrdersUpdated += OrdersUpdatedEventHandler;
                _exchangeService.PurchaseOrderStatusUpdated += PurchaseOrderStatusUpdatedEventHandler;
                _exchangeService.OnExceptionWasThrown += HandleSignalRError;

                await _exchangeService.StartUpdateOrdersAsync(CurrentAppCryptoCurrency, FiatCurrency);
                var wallets = await QiwiServise.GetExternalAddresses();
                // Takes the first wallet, or null when the list is empty.
                _wallet = wallets?.Length != 0 ? wallets?[0] : null;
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

        /// <summary>
        /// Refreshes settings for the current crypto/fiat pair through the common updater. Other
        /// methods then read MinOrderBuySum and MaxFXPeopleRate from _settingsService.
        /// </summary>
        public async Task UpdateSettings()
        {
            var updaters = new List<ISettingUpdater>
            {
                _commonSettingUpdater
            };

            await _settingsService.UpdateSettingsAsync(CurrentAppCryptoCurrency, FiatCurrency, updaters);
        }

        public void ShowCreateDialog(OrderNavigation nav)
        {
            ShowViewModel<CreateEditExchangeOrderViewModel, OrderNavigation>(nav);
        }

        public void ShowQIWIWalletBindingDialog()
        {
            ShowViewModel<QIWIWalletBindingViewModel>();
        }

        /// <summary>
        /// Fetches the balance list and picks the entries whose codes match the mapped crypto and
        /// fiat currencies. A missing Sum becomes zero. Errors go to ExceptionHandle with
        /// handleAlways false, so a timer-driven refresh is handled less strictly than user
        /// actions.
        /// </summary>
        private async Task UdpateBalanceAsync(CancellationToken cancellationToken)
        {
            // A tick arriving after the timer was cancelled does nothing.
            if (cancellationToken.IsCancellationRequested)
            {
                return;
            }

            try
            {
                IsBalanceLoading = true;

                var balanceList = await _balanceListRemoteService.GetBalanceListAsync(cancellationToken);
                
                CryptoBalance = balanceList.FirstOrDefault(balance => balance.Code == _salCurrencyMapper.ToEntity(CurrentAppCryptoCurrency)).Sum.GetValueOrDefault();
                FiatBalance = balanceList.FirstOrDefault(balance => balance.Code == _salCurrencyMapper.ToEntity(FiatCurrency)).Sum.GetValueOrDefault();
            }
            catch (Exception ex)
            {
                ExceptionHandle(ex, handleAlways: false);
            }
            finally
            {
                IsBalanceLoading = false;
            }
        }

        /// <summary>
        /// Forwards an error reported by the exchange service; null args are ignored.
        /// </summary>
        private void HandleSignalRError(object sender, ExchangeOrderEventArgs args)
        {
            if (args != null)
            {
                ExceptionHandle(args.Error);
            }
        }

        /// <summary>
        /// Stops the timer first so a tick cannot refresh at the same time, refreshes with no
        /// cancellation, then restarts with a full-interval delay (30 × 1000 = 30000). The 200 ms
        /// pauses space the stop and restart from the surrounding steps.
        /// </summary>
        private async Task ForceUpdateBalanceAsync()
        {
            StopBalanceTimer();
            await Task.Delay(200);

            await UdpateBalanceAsync(CancellationToken.None);
            StartBalanceTimer(_balanceTimerInterval * 1000);
            await Task.Delay(200);
        }

        /// <summary>
        /// OrderId 0 marks a whole snapshot or a newly added order. Any other id names one changed
        /// order. For example, id 7 with one order replaces cell 7 in place, or inserts it when it
        /// is absent, while id 7 with no orders removes cell 7. The user's own order always goes
        /// through AddUserOrder, so it stays at the top.
        /// </summary>
        private async void OrdersUpdatedEventHandler(object sender, ExchangeOrderEventArgs args)
        {
            try
            {
                if (args != null)
                {              
                    lock (_updateOrdersLocker)
                    {
                        if (args?.OrderId == 0)
                        {
                            // With several orders the collection is rebuilt and assigned anew.
                            // Cells below the minimum buy sum are dropped unless they belong to
                            // the user. The comparison is strict, so a total equal to
                            // MinOrderBuySum is dropped too.
                            if (args.Orders.Count > 1)
                            {
                                Orders = new MvxObservableCollection<ExchangeOrderCellViewModel>(args?.Orders.Select(order => CreateCellViewModel(order))
                                    .Where(order => order.IsUserOrder || order.TotalOrderPrice > _settingsService.MinOrderBuySum));
                            }
                            else if (args.Orders.Count > 0)
                            {
                                // A single new order is inserted by rate without the minimum-sum
                                // filter.
                                var newOrderModel = CreateCellViewModel(args?.Orders[0]);
                                InsertNewOrder(newOrderModel);
                            }
                        }
                        else
                        {
                            if (args.Orders.Count > 0)
                            {
                                var newOrderModel = CreateCellViewModel(args?.Orders[0]);
                                if (newOrderModel.IsUserOrder)
                                    AddUserOrder(newOrderModel);
                                else
                                {
                                    var oldOrder = Orders.FirstOrDefault(order => order.Order.Id == args.OrderId);
                                    if (oldOrder != null)
                                    {
                                        UpdateOrder(oldOrder, newOrderModel);
                                    }
                                    else
                                    {
                                        InsertNewOrder(newOrderModel);
                                    }
                                }
                            }
                            else
                            {
                                // No order data with a non-zero id means that order left the book;
                                // a null id falls back to 0 here.
                                RemoveOrder(args.OrderId.GetValueOrDefault());
                            }

                            this.InvokeOnMainThread(() =>
                            {
                                ListUdpated?.Invoke();
                            });
                        }
                    }
                }
                
                // Recomputed on every event, including null args: placing a sell order is allowed
                // only while the list holds no order of the user.
                var userOrder = Orders.FirstOrDefault(order => order.IsUserOrder);
                IsAvailablePlaceSellOrder = userOrder == null;

                // The first event to arrive ends the orders loading indicator.
                IsOrdersLoading = false;
            }
            catch (Exception ex)
            {
                ExceptionHandle(ex);
            }
        }

        /// <summary>
        /// Relays purchase status changes through the messenger so that any open purchase dialog
        /// can react to them.
        /// </summary>
        private void PurchaseOrderStatusUpdatedEventHandler(object sender, ExchangePurchaseOrderStatusEventArgs args)
        {
            Messenger.Publish(new PurchaseOrderStatusMessage(this, args));
        }

        /// <summary>
        /// Inserts ahead of the first non-user order with a strictly higher rate, skipping the
        /// user's order at the top. For example, with rates 10, 12 and 15, a new rate of 13 goes to
        /// index 2, before 15. A rate no higher than every other order's is appended at the end.
        /// </summary>
        private void InsertNewOrder(ExchangeOrderCellViewModel newOrder)
        {
            var firstBiggerOrder = Orders.FirstOrDefault(order => !order.IsUserOrder && order.Order.Rate > newOrder.Order.Rate);

            if (firstBiggerOrder != null)
            {
                var newOrderIndex = Orders.IndexOf(firstBiggerOrder);
                Orders.Insert(newOrderIndex, newOrder);
            }
            else
            {
                Orders.Add(newOrder);
            }
        }

        /// <summary>
        /// An unknown id is a no-op.
        /// </summary>
        private void RemoveOrder(int orderId)
        {
            var removedOrder = Orders.FirstOrDefault(order => order.Order.Id == orderId);

            if (removedOrder != null)
            {
                Orders.Remove(removedOrder);
            }
        }

        /// <summary>
        /// The user's order always occupies index 0. A new version replaces it there. A first one
        /// is inserted at the top and the list is scrolled to show it.
        /// </summary>
        private void AddUserOrder(ExchangeOrderCellViewModel newOrder)
        {
            if (Orders.Count > 0 && Orders[0].IsUserOrder)
            {
                Orders[0] = newOrder;
            }
            else
            {
                Orders.Insert(0, newOrder);
                this.InvokeOnMainThread(() =>
                {
                    ScrollListToTop?.Invoke();
                });
            }
        }

        /// <summary>
        /// Keeps the cell at its old index, so a changed rate does not move the order within the
        /// list.
        /// </summary>
        private void UpdateOrder(ExchangeOrderCellViewModel oldOrder, ExchangeOrderCellViewModel newOrder)
        {
            var oldOrderIndex = Orders.IndexOf(oldOrder);
            Orders.RemoveAt(oldOrderIndex);
            Orders.Insert(oldOrderIndex, newOrder);
        }

        /// <summary>
        /// The order counts as the user's when its Uid string equals the access token's user id.
        /// That decides both the cell flag and which fee the total uses.
        /// </summary>
        private ExchangeOrderCellViewModel CreateCellViewModel(ExchangeOrder order)
        {
            return new ExchangeOrderCellViewModel(TextSource)
            {
                Order = order,
                FiatCurrency = FiatCurrency,
                IsUserOrder = order.Uid.ToString() == _accessTokenProvider.UserId,
                CryptoCurrency = CurrentAppCryptoCurrency,
                TotalOrderPrice = CalculateTotalOrderPrice(order.Remainder,
                    order.Rate,
                    _inboundFeeModel.Fee,
                    _outboundFeeModel.Fee,
                    order.Uid.ToString() == _accessTokenProvider.UserId)
            };
        }

        /// <summary>
        /// Multiplies remainder by rate and truncates. A non-user total is grossed up by the
        /// inbound fee, which must stay below 1. A user total has the outbound fee taken off.
        /// Example with remainder 0.5 and rate 1000: 500. With an inbound fee of 0.02 that becomes
        /// 500 / 0.98 = 510.204…, truncated to 510.20 by a two-decimal format. With an outbound fee
        /// of 0.01 the user's own total is 500 − 5 = 495.
        /// </summary>
        private decimal CalculateTotalOrderPrice(decimal remainder, decimal rate, decimal indoundFee, decimal outboundFee, bool isUserOrder)
        {
            var orderTotalPrice = _fiatCurrencyFormat.Truncate((remainder) * rate);

            if (!isUserOrder)
            {
                orderTotalPrice = _fiatCurrencyFormat.Truncate(orderTotalPrice / (1 - indoundFee));
            }
            else
            {
                orderTotalPrice = orderTotalPrice - orderTotalPrice * outboundFee;
            }

            return FormatFiatAmount(orderTotalPrice);
        }

        /// <summary>
        /// Fiat amounts are truncated by the fiat format rather than rounded.
        /// </summary>
        private decimal FormatFiatAmount(decimal amount)
        {
            return _fiatCurrencyFormat.Truncate(amount);
        }

        /// <summary>
        /// Handles the buying message. The service prices the requested amount and rate first, and
        /// the details screen shows the service's figures (buyer income, rate and fiat amount)
        /// rather than the requested ones.
        /// </summary>
        private async void BuyOrderAsync(ExchangeOrderBuyingMessage message)
        {
            if (message == null)
            {
                throw new ArgumentNullException(nameof(message));
            }

            try
            {
                var testOrderModel = await _exchangeService.TestOrderAsync(message.Args.Id.GetValueOrDefault(),
                    message.Args.CryptoAmount,
                    message.Args.Rate,
                    CurrentAppCryptoCurrency,
                    message.Args.FeeModel,
                    CancellationToken.None);

                var orderDetailsNav = new OrderBuyNavigation
                {
                    Id = message.Args.Id,
                    CryptoBalance = testOrderModel.BuyerTotalIncome,
                    Rate = testOrderModel.Rate,
                    FiatAmount = testOrderModel.Amount,
                    FeeModel = message.Args.FeeModel,
                    FiatCurrency = FiatCurrency
                };

                ShowViewModel<OrderDetailsViewModel, OrderBuyNavigation>(orderDetailsNav);
            }
            catch (Exception ex)
            {
                ExceptionHandle(ex);
            }
        }

        /// <summary>
        /// Adjusts balances before the next server refresh. A purchase subtracts fiat and adds
        /// crypto. A sell create or edit adds the old remainder minus the new amount. For example,
        /// editing 2 down to 1.5 returns 0.5, and a new order of 1 (old remainder 0) removes 1.
        /// </summary>
        private void UpdateBalancesLocally(decimal cryptoAmount, decimal fiatAmount = 0, bool isBuying = false)
        {
            if (isBuying)
            {
                FiatBalance -= fiatAmount;
                CryptoBalance += cryptoAmount;
            }
            else
            {
                CryptoBalance += _cryptoCurrencyFormat.Truncate(_oldSelectedUserOrderAmount - cryptoAmount);
            }
        }

        /// <summary>
        /// Handles the create/edit message. The wallet list is reloaded right before the request. A
        /// present Id means edit, otherwise create. The subscription is dropped in finally, so
        /// every dialog needs a fresh subscribe.
        /// </summary>
        private async void CreateEditOrderAsync(CreateEditExchangeOrderMessage message)
        {
            if (message == null)
            {
                throw new ArgumentNullException(nameof(message));
            }

            var args = message.Args;

            try
            {
                IsLoading = true;

                var wallets = await QiwiServise.GetExternalAddresses();
                _wallet = wallets?.Length != 0 ? wallets?[0] : null;

                if (args.Id.HasValue)
                {
                    await _exchangeService.EditOrderAsync(args.Id.GetValueOrDefault(),
                        args.CryptoAmount,
                        args.Rate,
                        CurrentAppCryptoCurrency,
                        args.FeeModel,
                        _wallet.Id);
                }
                else
                {
                    await _exchangeService.CreateOrderAsync(args.CryptoAmount,
                        args.Rate,
                        CurrentAppCryptoCurrency,
                        args.FeeModel,
                        _wallet.Id);
                }

                UpdateBalancesLocally(args.CryptoAmount);
            }
            catch (TransferInvalidRecipientException ex)
            {
                // A TransferInvalidRecipientException is shown to the user as the rate limit
                // message, with the maximum rate from settings and the correlation text.
                ShowInfo($"{TextSource.GetText("ExchangeRateExceeded")} {_settingsService.MaxFXPeopleRate} {FiatCurrency}{GetCorrelationMessage(ex)}");
            }
            catch (Exception ex)
            {
                ExceptionHandle(ex);
            }
            finally
            {
                IsLoading = false;
                UnsubscribeCreateEditExchangeOrderMessage();
            }
        }

        /// <summary>
        /// Builds the result model and passes it to the view; nothing happens if the view has not
        /// set the callback.
        /// </summary>
        private void ShowPurchaseResult(bool isSuccessful, decimal cryptoAmount = 0, bool isOwner = false)
        {
            var resultNavigation = new ResultPurchaseOrderNavigation
            {
                IsSuccessfulPurchase = isSuccessful,
                PurchaseAmount = cryptoAmount,
                IsOwner = isOwner
            };

            OrderBuyResultAction?.Invoke(resultNavigation);
        }

        /// <summary>
        /// TrySetCommandHandlingFlagToTrue refuses re-entry while another command is still being
        /// handled, and the finally block clears the flag.
        /// </summary>
        private void OpenAddCryptoFundsScreen()
        {
            if (!TrySetCommandHandlingFlagToTrue())
            {
                return;
            }

            try
            {
                // Adding crypto opens the add-options dialog, whereas adding fiat goes straight to
                // the bank card screen.
                var navigationModel = InitBankCardNavigation(true, CurrentAppCryptoCurrency);

                ShowAddOptionDialog(navigationModel, false);
            }
            finally
            {
                SetCommandHandlingFlagToFalse();
            }
        }

        private void OpenAddFiatFundsScreen()
        {
            if (!TrySetCommandHandlingFlagToTrue())
            {
                return;
            }

            try
            {
                var navigationModel = InitBankCardNavigation(true, FiatCurrency);

                ShowViewModel<BankCardViewModel>(navigationModel);
            }
            finally
            {
                SetCommandHandlingFlagToFalse();
            }
        }

        private void OpenSendFundsScreen()
        {
            if (!TrySetCommandHandlingFlagToTrue())
            {
                return;
            }

            try
            {
                ShowSendOptionDialog();
            }
            finally
            {
                SetCommandHandlingFlagToFalse();
            }
        }

        /// <summary>
        /// Refreshes balances and settings first, so the dialog opens with current figures. The old
        /// amount is reset to zero so that UpdateBalancesLocally later subtracts the full new order
        /// amount. If no rate matches, reading Rate on the null result throws and the error goes to
        /// ExceptionHandle.
        /// </summary>
        private async void OpenPlaceSellOrder()
        {
            if (!TrySetCommandHandlingFlagToTrue())
            {
                return;
            }

            try
            {
                IsLoading = true;

                await ForceUpdateBalanceAsync();
                await UpdateSettings();
                _oldSelectedUserOrderAmount = default;

                var feeModel = await RetrieveFeeAsync(false);

                var ratesModels = await _ratesService.GetRatesAsync(FiatCurrency, true);
                var rateModel = GetRateModel(FiatCurrency, CurrentAppCryptoCurrency, ratesModels);

                var navigation = new OrderNavigation
                {
                    CryptoBalance = CryptoBalance,
                    FiatBalance = FiatBalance,
                    Rate = _fiatCurrencyFormat.Truncate(rateModel.Rate),
                    FeeModel = feeModel,
                    IsCreation = true
                };

                // Both subscriptions are made before the dialog opens so that its messages are not
                // missed.
                SubscribeCreateEditExchangeOrderMessage();
                SubscribeQIWIWalletBindingMessage();
                OpenCreateOrderDialogAction?.Invoke(navigation);
            }
            catch (Exception ex)
            {
                ExceptionHandle(ex);
            }
            finally
            {
                IsLoading = false;
                SetCommandHandlingFlagToFalse();
            }
        }

        /// <summary>
        /// One-shot handler: the subscription is dropped even if the callback throws.
        /// </summary>
        private void OpenQIWIWalletBindingDialog(QIWIWalletBindingMessage message)
        {
            try
            {
                OpenQIWIWalletBindingDialogAction?.Invoke();
            }
            finally
            {
                UnsubscribeQIWIWalletBindingMessage();
            }
        }

        /// <summary>
        /// Picks the rate whose To is the fiat input and whose From is the crypto output; it
        /// returns null when none matches.
        /// </summary>
        private FennoVex.Core.BLL.Abstraction.Models.ExchangeRateModel GetRateModel(Currency inputCurrency, Currency outputCurrency, IEnumerable<FennoVex.Core.BLL.Abstraction.Models.ExchangeRateModel> exchangeRateModels)
        {
            return exchangeRateModels.FirstOrDefault(r => r.To == inputCurrency && r.From == outputCurrency);
        }

        /// <summary>
        /// SubscribeOnMainThread delivers the message handlers on the UI thread.
        /// </summary>
        private void SubscribeCreateEditExchangeOrderMessage()
        {
            if (_createEditOrderSubscriptionToken == null)
            {
                _createEditOrderSubscriptionToken = Messenger.SubscribeOnMainThread<CreateEditExchangeOrderMessage>(CreateEditOrderAsync);
            }
        }

        private void UnsubscribeCreateEditExchangeOrderMessage()
        {
            if (_createEditOrderSubscriptionToken != null)
            {
                Messenger.Unsubscribe<CreateEditExchangeOrderMessage>(_createEditOrderSubscriptionToken);
                _createEditOrderSubscriptionToken = null;
            }
        }

        private void SubscribeExchangeOrderBuyingMessage()
        {
            if (_exchangeOrderBuyingSubscriptionToken == null)
            {
                _exchangeOrderBuyingSubscriptionToken = Messenger.SubscribeOnMainThread<ExchangeOrderBuyingMessage>(BuyOrderAsync);
            }
        }

        private void UnsubscribeExchangeOrderBuyingMessage()
        {
            if (_exchangeOrderBuyingSubscriptionToken != null)
            {
                Messenger.Unsubscribe<ExchangeOrderBuyingMessage>(_exchangeOrderBuyingSubscriptionToken);
                _exchangeOrderBuyingSubscriptionToken = null;
            }
        }

        private void SubscribeDialogClosedMessage()
        {
            if (_dialogClosedSubscriptionToken == null)
            {
                _dialogClosedSubscriptionToken = Messenger.SubscribeOnMainThread<DialogClosedMessage>(OnDialogClosedMessage);
            }
        }

        private void SubscribeDialogOpenMessage()
        {
            if (_dialogOpenSubscriptionToken == null)
            {
                _dialogOpenSubscriptionToken = Messenger.SubscribeOnMainThread<DialogOpenMessage>(OnDialogOpenMessage);
            }
        }

        private void UnsubscribeDialogClosedMessage()
        {
            if (_dialogClosedSubscriptionToken != null)
            {
                Messenger.Unsubscribe<DialogClosedMessage>(_dialogClosedSubscriptionToken);
                _dialogClosedSubscriptionToken = null;
            }
        }

        private void UnsubscribeDialogOpenMessage()
        {
            if (_dialogOpenSubscriptionToken != null)
            {
                Messenger.Unsubscribe<DialogOpenMessage>(_dialogOpenSubscriptionToken);
                _dialogOpenSubscriptionToken = null;
            }
        }

        private void SubscribeQIWIWalletBindingMessage()
        {
            if (_openQIWIWalletBindingDialogSubscriptionToken == null)
            {
                _openQIWIWalletBindingDialogSubscriptionToken = Messenger.SubscribeOnMainThread<QIWIWalletBindingMessage>(OpenQIWIWalletBindingDialog);
            }
        }

        private void UnsubscribeQIWIWalletBindingMessage()
        {
            if (_openQIWIWalletBindingDialogSubscriptionToken != null)
            {
                Messenger.Unsubscribe<QIWIWalletBindingMessage>(_openQIWIWalletBindingDialogSubscriptionToken);
                _openQIWIWalletBindingDialogSubscriptionToken = null;
            }
        }

        /// <summary>
        /// Same bank card screen as adding fiat, but in withdrawal mode and without the re-entry
        /// guard.
        /// </summary>
        private void OpenWithdrawFiatFundsScreen()
        {
            var navigationModel = InitBankCardNavigation(false, FiatCurrency);

            ShowViewModel<BankCardViewModel>(navigationModel);
        }

        /// <summary>
        /// Subscribes to buying messages and refreshes balances for either kind of order. For the
        /// user's order, the remainder is remembered and the change/close options are shown. For
        /// another user's order priced below the minimum buy sum, order updates are restarted to
        /// refresh the list and the EmptyOrder text is raised through ExceptionHandle.
        /// </summary>
        private async void SelectOrder(ExchangeOrderCellViewModel order)
        {
            if (!TrySetCommandHandlingFlagToTrue())
            {
                return;
            }

            try
            {
                IsLoading = true;
                SubscribeExchangeOrderBuyingMessage();
                
                await ForceUpdateBalanceAsync();

                var navigation = new OrderNavigation
                {
                    CryptoBalance = CryptoBalance,
                    FiatBalance = FiatBalance,
                    Order = order.Order,
                    TotalPrice = order.TotalOrderPrice,
                };

                if (order.IsUserOrder)
                {
                    _oldSelectedUserOrderAmount = order.Order.Remainder;
                    navigation.FeeModel = await RetrieveFeeAsync(false);

                    SubscribeCreateEditExchangeOrderMessage();
                    ShowChangeOrderOptionDialog(navigation);
                }
                else
                {
                    if (order.TotalOrderPrice < _settingsService.MinOrderBuySum)
                    {
                        await _exchangeService.StopUpdateOrdersAsync();
                        await _exchangeService.StartUpdateOrdersAsync(CurrentAppCryptoCurrency, FiatCurrency);

                        throw new Exception(TextSource.GetText("EmptyOrder"));
                    }
                    navigation.FeeModel = await RetrieveFeeAsync(true);
                    OpenPurchaseOrderDialogAction?.Invoke(navigation);
                }
            }
            catch (Exception ex)
            {
                ExceptionHandle(ex);
            }
            finally
            {
                IsLoading = false;
                SetCommandHandlingFlagToFalse();
            }
        }
        
        /// <summary>
        /// Always marks the model as initialized; only the direction and the currency vary.
        /// </summary>
        private BankCardNavigation InitBankCardNavigation(bool isAddFunds, Currency currency)
        {
            return new BankCardNavigation
            {
                IsAddFunds = isAddFunds,
                CurrentCurrency = currency,
                IsInitializated = true
            };
        }

        /// <summary>
        /// Shows an action sheet with change, close and cancel options. Change refreshes settings
        /// and reopens the create dialog with the same model, where IsCreation stays false. Close
        /// asks for confirmation, then looks the order up again by id, because order events may
        /// have removed it meanwhile. A missing order is reported as an unsuccessful result with
        /// isOwner true.
        /// </summary>
        private async Task ShowChangeOrderOptionDialog(OrderNavigation nav)
        {
            var changeOrderOption = TextSource.GetText("ChangeOrder");
            var closeOrderOption = TextSource.GetText("CloseOrder");
            var cancelOption = TextSource.Global.GetText("Cancel");

            var actionResult = await UserDialogs.ActionSheetAsync(TextSource.GetText("SelectActionForSellOrder"),
                cancelOption,
                null,
                new CancellationToken(),
                changeOrderOption,
                closeOrderOption
            );

            if (actionResult == changeOrderOption)
            {
                try
                {
                    await UpdateSettings();
                    OpenCreateOrderDialogAction?.Invoke(nav);
                }
                catch (Exception ex)
                {
                    ExceptionHandle(ex);
                }
            }

            if (actionResult == closeOrderOption)
            {
                ShowConfirmMessage(TextSource.GetText("ConfirmationOfCancellation"),
                    TextSource.GetText("Yes"),
                    TextSource.GetText("No"),
                    async () =>
                    {
                        var selectedOrder = GetOrderById(nav.Order.Id);
                        if (selectedOrder != null)
                        {
                            await RemoveUserSellOrder(selectedOrder);
                        }
                        else
                        {
                            ShowPurchaseResult(false, default, true);
                        }
                    });
            }
        }

        private ExchangeOrderCellViewModel GetOrderById(int orderId)
        {
            return Orders.FirstOrDefault(ord => ord.Order.Id == orderId);
        }

        /// <summary>
        /// Buying uses the inbound fee for BorrowCreation in the fiat currency. Selling uses the
        /// outbound fee for ExchangeOrderCreation in the crypto currency.
        /// </summary>
        private async Task<FeeModel> RetrieveFeeAsync(bool isBuying)
        {
            FeeModel model = null;

            if (isBuying)
            {
                model = await _feeService.GetInboundFeeAsync(PurchaseTypes.BorrowCreation, FiatCurrency);
            }
            else
            {
                model = await _feeService.GetOutboundFeeAsync(TransferTypes.ExchangeOrderCreation, CurrentAppCryptoCurrency);
            }

            return model;
        }

        /// <summary>
        /// The timer is stopped so a refresh cannot overwrite the local changes. After removal on
        /// the server, the cell is removed under the same lock as order events, placing a new order
        /// is enabled again, and the remainder goes back to the crypto balance. The timer restarts
        /// with a 5000 delay even after a failure.
        /// </summary>
        private async Task RemoveUserSellOrder(ExchangeOrderCellViewModel orderCell)
        {
            try
            {
                IsLoading = true;
                StopBalanceTimer();

                await _exchangeService.RemoveOrderAsync(orderCell.Order.Id);

                lock (_updateOrdersLocker)
                {
                    Orders.Remove(orderCell);
                    IsAvailablePlaceSellOrder = true;
                    CryptoBalance += orderCell.Order.Remainder;
                }
            }
            catch (Exception ex)
            {
                ExceptionHandle(ex);
            }
            finally
            {
                IsLoading = false;
                StartBalanceTimer(5000);
            }
        }

        #endregion

        #region [ Callback methods ]

        /// <summary>
        /// Resumes balance refreshes, with a 5000 delay, once any dialog closes.
        /// </summary>
        private void OnDialogClosedMessage(DialogClosedMessage message)
        {
            StartBalanceTimer(5000);
        }

        /// <summary>
        /// Pauses balance refreshes while any dialog is open.
        /// </summary>
        private void OnDialogOpenMessage(DialogOpenMessage message)
        {
            StopBalanceTimer();
        }

        /// <summary>
        /// The period is always the interval in seconds; only the first-start delay varies.
        /// </summary>
        private void StartBalanceTimer(int delay)
        {
            StartNativeTimer(_balanceTimer, TimeSpan.FromSeconds(_balanceTimerInterval), delay);
        }

        private void StopBalanceTimer()
        {
            StopNativeTimer(_balanceTimer);
        }

        #endregion

        #region [ Commands ]

        /// <summary>
        /// Each command is created on first access and then reused.
        /// </summary>
        public IMvxCommand OpenAddCryptoFundsScreenCommand => _openAddCryptoFundsScreenCommand ?? (_openAddCryptoFundsScreenCommand = new MvxCommand(OpenAddCryptoFundsScreen));

        public IMvxCommand OpenAddFiatFundsScreenCommand => _openAddFiatFundsScreenCommand ?? (_openAddFiatFundsScreenCommand = new MvxCommand(OpenAddFiatFundsScreen));

        public IMvxCommand OpenSendFundsScreenCommand => _openSendFundsScreenCommand ?? (_openSendFundsScreenCommand = new MvxCommand(OpenSendFundsScreen));

        public IMvxCommand OpenWithdrawFiatFundsScreenCommand => _openWithdrawFiatFundsScreenCommand ?? (_openWithdrawFiatFundsScreenCommand = new MvxCommand(OpenWithdrawFiatFundsScreen));

        /// <summary>
        /// Takes the tapped cell as its parameter.
        /// </summary>
        public IMvxCommand SelectOrderCommand => _selectOrderCommand ?? (_selectOrderCommand = new MvxCommand<ExchangeOrderCellViewModel>(SelectOrder));

        public IMvxCommand OpenPlaceSellOrderCommand => _openPlaceSellOrderCommand ?? (_openPlaceSellOrderCommand = new MvxCommand(OpenPlaceSellOrder));

        #endregion

        #region [ Public properties ]

        /// <summary>
        /// Fixed to RUB, matching the fiat currency format chosen in Initialize.
        /// </summary>
        public Currency FiatCurrency => Currency.RUB;

        public bool ReturnToRoot
        {
            get => _returnToRoot;
            set
            {
                _returnToRoot = value;
                RaisePropertyChanged(() => ReturnToRoot);
            }
        }

        public bool IsBalanceLoading
        {
            get => _isBalanceLoading;
            set
            {
                _isBalanceLoading = value;
                RaisePropertyChanged(() => IsBalanceLoading);
            }
        }

        public bool IsOrdersLoading
        {
            get => _isOrdersLoading;
            set
            {
                _isOrdersLoading = value;
                RaisePropertyChanged(() => IsOrdersLoading);
            }
        }

        public decimal FiatBalance
        {
            get => _fiatBalance;
            set
            {
                // Truncated by the fiat format on every set, including local adjustments. The
                // crypto balance is stored as given.
                _fiatBalance = FormatFiatAmount(value);
                RaisePropertyChanged(() => FiatBalance);
            }
        }

        public bool IsAvailablePlaceSellOrder
        {
            get => _isAvailablePlaceSellOrder;
            set
            {
                _isAvailablePlaceSellOrder = value;
                RaisePropertyChanged(() => IsAvailablePlaceSellOrder);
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

        /// <summary>
        /// Replacing the collection raises PropertyChanged so that bound lists rebind. In-place
        /// changes raise the collection's own change events instead.
        /// </summary>
        public MvxObservableCollection<ExchangeOrderCellViewModel> Orders
        {
            get => _orders;
            set
            {
                _orders = value;
                RaisePropertyChanged(() => Orders);
            }
        }

        /// <summary>
        /// Localized label text for the view.
        /// </summary>
        public string ForSumText => TextSource.GetText("ForSum");

        #endregion
    }
}
