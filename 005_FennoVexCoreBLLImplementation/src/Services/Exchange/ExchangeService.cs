/*
 * A business-layer front for the exchange. Order operations go to the remote exchange service once
 * BLL currencies and fees are mapped to their SAL forms. Live order updates come from a web-socket
 * service and are raised again as BLL events. StartUpdateOrdersAsync attaches the handlers and
 * subscribes, and StopUpdateOrdersAsync detaches them and unsubscribes. Each Start call attaches
 * the handlers once more, so two Starts without a Stop deliver every update twice. The handlers
 * map incoming DTOs to models and separate order lists from purchase statuses.
 */
using FennoVex.Core.BLL.Abstraction.Models;
using FennoVex.Core.BLL.Abstraction.Services.Exchange.Order;
using FennoVex.Core.SAL.Abstraction.Sevices;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using FennoVex.Core.SAL.Abstraction.Sevices.Exchange;
using FennoVex.Core.SAL.Abstraction.Dto;
using FennoVex.Core.BLL.Abstraction.Models;
using FennoVex.ApiShared.DTO;
using FennoVex.ApiShared;
using FennoVex.Core.Common;

namespace FennoVex.Core.BLL.Implementation.Services.Exchange
{
    public class ExchangeService : IExchangeService
    {
        private IExchangeOrdersWebSocketService _webSocketService;
        private IExchangeRemoteService _exchangeRemoteService;
        private IMapper<ExchangeOrderDto, ExchangeOrder> _orderMapper;
        /// <summary>
        /// Maps BLL currencies to SAL CurrencyCode values. Only the ToEntity direction is used in
        /// this class.
        /// </summary>
        private IMapper<ApiShared.CurrencyCode, FennoVex.Core.BLL.Abstraction.Models.Currency?> _salMapper;
        /// <summary>
        /// Converts the BLL FeeModel to the SAL FeeDto for every call that carries a fee.
        /// </summary>
        private IMapper<FeeDto, FeeModel> _salFeeMapper;

        public ExchangeService(IExchangeOrdersWebSocketService webSocketService, IExchangeRemoteService ExchangeRemoteService,
            IMapper<ApiShared.CurrencyCode, FennoVex.Core.BLL.Abstraction.Models.Currency?> salMapper, 
            IMapper<FeeDto, FeeModel> salFeeMapper, IMapper<ExchangeOrderDto, ExchangeOrder> orderMapper)
        {
            _webSocketService = webSocketService ?? throw new ArgumentNullException(nameof(webSocketService));
            _exchangeRemoteService = ExchangeRemoteService ?? throw new ArgumentNullException(nameof(ExchangeRemoteService));
            _orderMapper = orderMapper ?? throw new ArgumentNullException(nameof(orderMapper));
            _salMapper = salMapper ?? throw new ArgumentNullException(nameof(salMapper));
            _salFeeMapper = salFeeMapper ?? throw new ArgumentNullException(nameof(salFeeMapper));
        }

        #region Public methods

        /// <summary>
        /// The fiat currency defaults to RUB for test, create and edit, as in the interface, but
        /// buying takes the fiat currency explicitly.
        /// </summary>
        public async Task<AdvanceCalculationData> TestOrderAsync(int orderId, decimal cryptoAmount, decimal rate, Abstraction.Models.Currency cryptoCurrency, FeeModel feeModel, CancellationToken ct, Abstraction.Models.Currency fiatCurrency = Abstraction.Models.Currency.RUB)
            => await _exchangeRemoteService.TestOrderAsync(orderId, cryptoAmount, rate, _salFeeMapper.ToEntity(feeModel), _salMapper.ToEntity(cryptoCurrency), _salMapper.ToEntity(fiatCurrency), ct);

        /// <summary>
        /// The crypto and fiat currencies are mapped separately and sent to the remote call
        /// together with the wallet id.
        /// </summary>
        public async Task CreateOrderAsync(decimal cryptoAmount, decimal rate, Abstraction.Models.Currency cryptoCurrency, FeeModel feeModel,
            int walletId, CancellationToken ct, Abstraction.Models.Currency fiatCurrency = Abstraction.Models.Currency.RUB)
        => await _exchangeRemoteService.CreateOrderAsync(cryptoAmount, rate, _salFeeMapper.ToEntity(feeModel), _salMapper.ToEntity(cryptoCurrency), _salMapper.ToEntity(fiatCurrency), walletId, ct);

        /// <summary>
        /// Needs no mapping, because the order id goes to the remote service unchanged.
        /// </summary>
        public async Task RemoveOrderAsync(int orderId, CancellationToken ct)
        => await _exchangeRemoteService.RemoveOrderAsync(orderId, ct);

        /// <summary>
        /// No crypto currency is passed here. Only the fiat amount, the mapped fee and the mapped
        /// fiat currency go with the order id.
        /// </summary>
        public async Task BuyOrderAsync(int orderId, decimal fiatAmount, Abstraction.Models.Currency fiatCurrency, FeeModel feeModel, CancellationToken ct)
        => await _exchangeRemoteService.BuyOrderAsync(orderId, fiatAmount, _salFeeMapper.ToEntity(feeModel), _salMapper.ToEntity(fiatCurrency), ct);

        /// <summary>
        /// The remote EditOrderAsync takes the currencies before the fee, so the arguments here
        /// follow that order rather than the one used by CreateOrderAsync.
        /// </summary>
        public async Task EditOrderAsync(int orderId, decimal cryptoAmount, decimal rate, Abstraction.Models.Currency cryptoCurrency, FeeModel feeModel, int walletId, CancellationToken ct, Abstraction.Models.Currency fiatCurrency = Abstraction.Models.Currency.RUB)
        => await _exchangeRemoteService.EditOrderAsync(orderId, cryptoAmount, rate, _salMapper.ToEntity(cryptoCurrency), _salMapper.ToEntity(fiatCurrency), _salFeeMapper.ToEntity(feeModel), walletId, ct);

        public async Task StartUpdateOrdersAsync(Abstraction.Models.Currency cryptoCurrency, Abstraction.Models.Currency fiatCurrency)
        {
            // The handlers are attached before the socket is initialised and subscribed, so they
            // are already in place when the first update or error is raised.
            _webSocketService.DataUpdated += OrderDtosUpdatedHandler;
            _webSocketService.OnExceptionWasThrown += HandleSignalRError;

            // The socket is opened for one crypto/fiat pair, and both currencies are mapped to SAL
            // codes first.
            await _webSocketService.InitWebSocketAsync(_salMapper.ToEntity(cryptoCurrency), _salMapper.ToEntity(fiatCurrency));
            await _webSocketService.SubscribeToUpdates(true);
        }

        public async Task StopUpdateOrdersAsync()
        {
            // Detaching first stops the BLL events from firing for messages that arrive while the
            // unsubscribe is in progress.
            _webSocketService.DataUpdated -= OrderDtosUpdatedHandler;
            _webSocketService.OnExceptionWasThrown -= HandleSignalRError;

            await _webSocketService.UnsubscribeToUpdatesAsync();
        }
        /// <summary>
        /// This call and the three below pass straight through to the remote service, with no
        /// mapping or added behaviour.
        /// </summary>
        public Task<string> GetExchangePassword(CancellationToken ct)
            => _exchangeRemoteService.GetExchangePassword(ct);

        public Task<Trading> GetExchangeTransaction(CancellationToken ct)
            => _exchangeRemoteService.GetExchangeTransaction(ct);

        public Task CancelExchangeTransaction(CancellationToken ct)
            => _exchangeRemoteService.CancelExchangeTransaction(ct);

        public Task ConfirmManuallyBuying(CancellationToken ct)
            => _exchangeRemoteService.ConfirmManuallyBuying(ct);
        #endregion

        #region Events

        /// <summary>
        /// Raised with mapped ExchangeOrder models whenever an update carries a non-null order
        /// list.
        /// </summary>
        public event EventHandler<ExchangeOrderEventArgs> OrdersUpdated;

        /// <summary>
        /// Raised whenever an update carries a non-null purchase status, with that status
        /// translated to the BLL enum.
        /// </summary>
        public event EventHandler<ExchangePurchaseOrderStatusEventArgs> PurchaseOrderStatusUpdated;

        /// <summary>
        /// Carries only Error; OrderId and Orders stay at their defaults.
        /// </summary>
        public event EventHandler<ExchangeOrderEventArgs> OnExceptionWasThrown;
        #endregion

        #region Event handlers

        /// <summary>
        /// The two checks are independent. An update with both orders and a status raises both
        /// events, and one with neither raises no event.
        /// </summary>
        private void OrderDtosUpdatedHandler(object sender, ExchangeOrderDtosEventArgs args)
        {
            if (args.Orders != null)
            {
                // ToList maps every DTO before the event fires, so subscribers get a fixed list
                // rather than a lazy query.
                var orders = args.Orders.Select(dto => _orderMapper.ToModel(dto)).ToList();
                var orderEventArgs = new ExchangeOrderEventArgs { OrderId = args.OrderId, Orders = orders };

                OrdersUpdated?.Invoke(this, orderEventArgs);
            }

            if (args.Status != null)
            {
                // An error is reported as Error; any other status except InProgress, including
                // values added later, is reported as Finished.
                var orderEventArgs = new ExchangePurchaseOrderStatusEventArgs
                {
                    OrderId = args.OrderId,
                    Status = args.Status == SAL.Abstraction.Dto.ExchangeOrderTransactionStatus.InProgress ?
                              Abstraction.Models.ExchangeOrderTransactionStatus.InProgress :
                              args.Status == SAL.Abstraction.Dto.ExchangeOrderTransactionStatus.Error ?
                              Abstraction.Models.ExchangeOrderTransactionStatus.Error :
                              Abstraction.Models.ExchangeOrderTransactionStatus.Finished,
                };

                PurchaseOrderStatusUpdated?.Invoke(this, orderEventArgs);
            }
        }

        private void HandleSignalRError(object sender, ExchangeOrderDtosEventArgs args)
        {
            // The null-conditional operator keeps a null args from throwing; in that case the
            // event carries a null Error.
            var orderEventArgs = new ExchangeOrderEventArgs { Error = args?.Error };
            OnExceptionWasThrown?.Invoke(this, orderEventArgs);
        }

        #endregion
    }
}
