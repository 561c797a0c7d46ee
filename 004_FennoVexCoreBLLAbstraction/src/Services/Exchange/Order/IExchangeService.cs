/*
 * Manages exchange orders: it test-calculates, creates, edits, removes and buys orders, and starts
 * and stops a running refresh of orders for a crypto and fiat currency pair. Refreshed orders,
 * purchase status changes and errors reach callers through the three events, not through return
 * values. Most calls accept a cancellation token, and those with a fiat currency parameter default
 * it to RUB, except BuyOrderAsync, where it is required.
 */
using System;
using FennoVex.Core.BLL.Abstraction.Models;
using System.Threading;
using System.Threading.Tasks;
using FennoVex.Core.BLL.Abstraction.Models;
using FennoVex.ApiShared.DTO;

namespace FennoVex.Core.BLL.Abstraction.Services.Exchange.Order
{
    public interface IExchangeService
    {
        /// <summary>
        /// Unlike create and edit, this call gives its token no default, so callers must pass one;
        /// it returns the calculation data instead of raising an event.
        /// </summary>
        Task<AdvanceCalculationData> TestOrderAsync(int orderId, decimal cryptoAmount, decimal rate, Currency cryptoCurrency, FeeModel feeModel, CancellationToken ct, Currency fiatCurrency = Currency.RUB);
        Task CreateOrderAsync(decimal cryptoAmount, decimal rate, Currency cryptoCurrency, FeeModel feeModel, int walletId, CancellationToken ct = default, Currency fiatCurrency = Currency.RUB);
        Task EditOrderAsync(int orderId, decimal cryptoAmount, decimal rate, Currency cryptoCurrency, FeeModel feeModel, int walletId, CancellationToken ct = default, Currency fiatCurrency = Currency.RUB);
        Task RemoveOrderAsync(int orderId, CancellationToken ct = default);
        Task BuyOrderAsync(int orderId, decimal fiatAmount, Currency fiatCurrency, FeeModel feeModel, CancellationToken ct = default);
        /// <summary>
        /// Neither start nor stop takes a cancellation token.
        /// </summary>
        Task StartUpdateOrdersAsync(Currency cryptoCurrency, Currency fiatCurrency);
        Task StopUpdateOrdersAsync();
        Task<string> GetExchangePassword(CancellationToken ct);
        Task<Trading> GetExchangeTransaction(CancellationToken ct = default);
        Task CancelExchangeTransaction(CancellationToken ct = default);
        Task ConfirmManuallyBuying(CancellationToken ct = default);
        event EventHandler<ExchangePurchaseOrderStatusEventArgs> PurchaseOrderStatusUpdated;
        event EventHandler<ExchangeOrderEventArgs> OrdersUpdated;
        event EventHandler<ExchangeOrderEventArgs> OnExceptionWasThrown;
    }
}
