/*
 * Shared base for per-currency transaction history services. Subclasses implement the two public
 * abstract queries by passing their own currency to the protected overloads. Those overloads build
 * the account-history URLs and issue authenticated GET requests through _restService with the
 * token from _tokenService. The class also rolls back an internal transfer by id and fetches one
 * outbound transaction; these two pass default(CancellationToken), so they cannot be cancelled.
 */
using FennoVex.ApiShared;
using FennoVex.ApiShared.DTO;
using FennoVex.Core.SAL.Abstraction.Rest;
using FennoVex.Core.SAL.Abstraction.Sevices;
using FennoVex.Core.SAL.Abstraction.Sevices.Authorization;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using FennoVex.Core.AL.Abstraction;

namespace FennoVex.Core.SAL.Implementation.Sevices.TransactionsHistory
{
    public abstract class AbstractTransactionsHistoryRemoteService : ITransactionsHistoryRemoteService
    {
        // Private fields
        // ============================================================================================================
        protected IRestService _restService;
        /// <summary>
        /// Both services are protected so that subclasses can use them, and the constructor throws
        /// if either one is null.
        /// </summary>
        protected ITokenService _tokenService;

        // Public methods
        // ============================================================================================================
        public abstract Task<IEnumerable<TransactionInfo>> GetTransactionsHistoryAsync(int skip, int take, CancellationToken ct);

        /// <summary>
        /// The array lists currencies beyond the subclass's own; the three subclasses add their
        /// currency before delegating.
        /// </summary>
        public abstract Task<IEnumerable<TransactionInfo>> GetTransactionsHistorySeveralAccountsAsync(int skip, int take,
                                                        CurrencyCode[] additionalCurrencies, CancellationToken ct);

        // Lifecycle
        // =============================================================================================================
        public AbstractTransactionsHistoryRemoteService(
            IRestService restService,
            ITokenService tokenService)
        {
            _restService = restService ?? throw new ArgumentNullException(nameof(restService));
            _tokenService = tokenService ?? throw new ArgumentNullException(nameof(tokenService));
        }

        // Implementation
        // ============================================================================================================
        protected async Task<IEnumerable<TransactionInfo>> GetTransactionsHistoryAsync(int skip, int take, 
                                                CurrencyCode currencyCode, CancellationToken ct)
        {
            // The enum is interpolated by name: skip 0, take 20 and CurrencyCode.BTC give
            // "?skip=0&take=20&currency=BTC" after the MakeUrl result.
            string requestUrl  = $"{Utils.MakeUrl("v1/account", "TransactionHistory")}" +
                                 $"?skip={skip}&take={take}&currency={currencyCode}";
            return await _restService.GetRequestAsync<List<TransactionInfo>>(requestUrl, ct, _tokenService.Token);
        }

        /// <summary>
        /// This overload takes the currencies first, which keeps its signature distinct from the
        /// public abstract one that takes skip, take and then currencies; a null array makes Select
        /// throw ArgumentNullException.
        /// </summary>
        protected async Task<IEnumerable<TransactionInfo>> GetTransactionsHistorySeveralAccountsAsync(
                                CurrencyCode[] currencyCodes, int skip, int take, CancellationToken ct)
        {
            // Produce request properties
            string currenciesRequestString  = string.Join("&", currencyCodes.Select(currency => 
                                                            $"currencies={currency}"));
            // Example: BTC and RUB give "?skip=0&take=20&currencies=BTC&currencies=RUB". An empty
            // array leaves a trailing "&".
            string requestUrl               = $"{Utils.MakeUrl("v1/account", "transactionHistorySeveralAccounts")}" +
                                              $"?skip={skip}&take={take}&{currenciesRequestString}";

            // Request query
            return await _restService.GetRequestAsync<List<TransactionInfo>>(requestUrl, ct, _tokenService.Token);
}
        /// <summary>
        /// The method is not async, so a null transaction throws straight to the caller instead of
        /// faulting the returned task.
        /// </summary>
        public Task RemoveTransaction(TransactionInfo transaction)
        {
            if (transaction == null)
            {
                throw new ArgumentNullException(nameof(transaction));
            }

            // Example: Id 42 gives "{MakeUrl result}/internal/42/rollback", which is posted with
            // no body.
            string url = $"{Utils.MakeUrl("v1/account", "transfer")}/internal/{transaction.Id}/rollback";

            return _restService.PostRequestAsync(url, null, default(CancellationToken), _tokenService.Token);
        }

        public async Task<TransactionInfo> GetOutboundTransaction(int id)
        {
            // The id travels in the query string, for example "?id=7".
            string url = $"{Utils.MakeUrl("v1/account", "outboundTransactions")}?id={id}";
            return await _restService.GetRequestAsync<TransactionInfo>(url, default(CancellationToken), _tokenService.Token);
        }
    }
}
