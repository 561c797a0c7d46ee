/*
 * Order operations for a crypto/fiat pair: test, create, edit, buy and remove orders. It can also
 * fetch an exchange password and read, cancel or manually confirm the current exchange
 * transaction. Order calls carry amount, rate, a FeeDto and both currency codes. CreateOrderAsync
 * takes no order id, while EditOrderAsync needs one.
 */
using FennoVex.ApiShared;
using FennoVex.ApiShared.DTO;
using FennoVex.Core.SAL.Abstraction.Dto;
using System.Threading;
using System.Threading.Tasks;

namespace FennoVex.Core.SAL.Abstraction.Sevices.Exchange
{
    public interface IExchangeRemoteService
    {
        /// <summary>
        /// The only order call that returns data: an AdvanceCalculationData for the given order id
        /// and figures.
        /// </summary>
        Task<AdvanceCalculationData> TestOrderAsync(int orderId, decimal cryptoAmount, decimal rate, FeeDto feeDto, CurrencyCode cryptoCurrencyType, CurrencyCode fiatCurrencyType, CancellationToken ct);
        Task CreateOrderAsync(decimal cryptoAmount, decimal rate, FeeDto feeDto, CurrencyCode cryptoCurrencyType, CurrencyCode fiatCurrencyType, int walletId, CancellationToken ct);
        /// <summary>
        /// Parameter order differs from CreateOrderAsync: here both currency codes come before
        /// feeDto, so positional calls must not be copied between the two.
        /// </summary>
        Task EditOrderAsync(int orderId, decimal cryptoAmount, decimal rate, CurrencyCode cryptoCurrencyCode, CurrencyCode fiatCurrencyType, FeeDto feeDto, int walletId, CancellationToken ct);
        Task BuyOrderAsync(int orderId, decimal cryptoAmount, FeeDto feeDto, CurrencyCode cryptoCurrency, CancellationToken ct);
        Task RemoveOrderAsync(int orderId, CancellationToken ct);
        Task<string> GetExchangePassword(CancellationToken ct);
        /// <summary>
        /// These transaction calls take only a token, so which transaction they act on is decided
        /// by the implementation.
        /// </summary>
        Task<Trading> GetExchangeTransaction(CancellationToken ct);
        Task CancelExchangeTransaction(CancellationToken ct);
        Task ConfirmManuallyBuying(CancellationToken ct);
    }
}
