/*
 * Streams exchange order updates for the crypto/fiat pair given to InitWebSocketAsync. The updates
 * are delivered as ExchangeOrderDtosEventArgs through the inherited DataUpdated, and
 * OnExceptionWasThrown uses the same args type for failures.
 */
using FennoVex.ApiShared;
using FennoVex.Core.SAL.Abstraction.Dto;
using System;
using System.Threading.Tasks;

namespace FennoVex.Core.SAL.Abstraction.Sevices
{
    /// <summary>
    /// Call InitWebSocketAsync before subscribing.
    /// </summary>
    public interface IExchangeOrdersWebSocketService : IWebSocketService<ExchangeOrderDtosEventArgs>
    {
        Task InitWebSocketAsync(CurrencyCode cryptoCurrency, CurrencyCode fiatCurrency);

        event EventHandler<ExchangeOrderDtosEventArgs> OnExceptionWasThrown;
    }
}
