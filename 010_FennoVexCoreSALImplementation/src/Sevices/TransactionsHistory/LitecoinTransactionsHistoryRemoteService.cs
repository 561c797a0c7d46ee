/*
 * Litecoin variant of the transaction history service: LTC is the fixed currency passed to the
 * base class's protected queries.
 */
using FennoVex.ApiShared;
using FennoVex.ApiShared.DTO;
using FennoVex.Core.SAL.Abstraction.Rest;
using FennoVex.Core.SAL.Abstraction.Sevices.Authorization;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace FennoVex.Core.SAL.Implementation.Sevices.TransactionsHistory
{
    public class LitecoinTransactionsHistoryRemoteService 
                    : AbstractTransactionsHistoryRemoteService, ILitecoinTransactionsHistoryRemoteService
    {
        // Private fields
        // ============================================================================================================
        private readonly CurrencyCode _classCurrency = CurrencyCode.LTC;

        // Public methods
        // ============================================================================================================
        public override async Task<IEnumerable<TransactionInfo>> GetTransactionsHistoryAsync(int skip, int take, 
                                CancellationToken ct)
        {
            // The added CurrencyCode argument selects the protected base overload rather than
            // recursing into this override.
            return await GetTransactionsHistoryAsync(skip, take, _classCurrency, ct);
        }

        public override async Task<IEnumerable<TransactionInfo>> GetTransactionsHistorySeveralAccountsAsync(
                                int skip, int take, CurrencyCode[] additionalCurrencies, CancellationToken ct)
        {
            // A fresh list is built from additionalCurrencies, which leaves the caller's array
            // untouched; passing null makes the List constructor throw ArgumentNullException.
            var allCurrencies = new List<CurrencyCode>(additionalCurrencies);
            // LTC goes at the end, so [BTC, RUB] becomes [BTC, RUB, LTC]; an LTC already present
            // is not removed and would appear twice.
            allCurrencies.Add(_classCurrency);
            // The currencies array comes first here, matching the parameter order of the protected
            // overload.
            return await GetTransactionsHistorySeveralAccountsAsync(allCurrencies.ToArray(), skip, take, ct);
        }

        // Lifecycle
        // =============================================================================================================
        public LitecoinTransactionsHistoryRemoteService(
           IRestService restService,
           ITokenService tokenService) : base(restService, tokenService)
        { }
    }
}
