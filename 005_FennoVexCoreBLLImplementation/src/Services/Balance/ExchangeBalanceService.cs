/*
 * Gives the business layer the exchange balance by passing the request straight to the remote
 * balance service and returning its decimal unchanged.
 */
using FennoVex.Core.BLL.Abstraction.Models;
using FennoVex.Core.BLL.Abstraction.Services.Balance;
using FennoVex.Core.SAL.Abstraction.Sevices;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace FennoVex.Core.BLL.Implementation.Services.Balance
{
    public class ExchangeBalanceService : IExchangeBalanceService
    {
        private IExchangeBalanceRemoteService _exchangeBalanceRemoteService;
        private FennoVex.Core.Common.IMapper<ApiShared.CurrencyCode, FennoVex.Core.BLL.Abstraction.Models.Currency?> _salCurrencyMapper;
        public ExchangeBalanceService(IExchangeBalanceRemoteService exchangeBalanceRemoteService,
            FennoVex.Core.Common.IMapper<ApiShared.CurrencyCode, FennoVex.Core.BLL.Abstraction.Models.Currency?> salCurrencyMapper)
        {
            // Both dependencies are required, so a null one fails here at construction rather than
            // on first use.
            _exchangeBalanceRemoteService = exchangeBalanceRemoteService ?? throw new ArgumentNullException(nameof(exchangeBalanceRemoteService));
            _salCurrencyMapper = salCurrencyMapper ?? throw new ArgumentNullException(nameof(salCurrencyMapper));
        }

        #region Public methods
        /// <summary>
        /// The cancellation token is forwarded as is. A cancelled or failed remote call lets its
        /// exception reach the caller.
        /// </summary>
        public async Task<decimal> RetrieveBalanceAsync(CancellationToken ct)
            => await _exchangeBalanceRemoteService.RetrieveBalanceAsync(ct);
        #endregion
    }
}
