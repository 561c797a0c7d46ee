/*
 * Paged transaction history, with a variant that also takes additional currency codes. It can also
 * remove one TransactionInfo and fetch an outbound transaction by id.
 */
using FennoVex.ApiShared;
using FennoVex.ApiShared.DTO;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace FennoVex.Core.SAL.Abstraction.Sevices
{
    public interface ITransactionsHistoryRemoteService
    {
        Task<IEnumerable<TransactionInfo>> GetTransactionsHistoryAsync(int skip, int take, CancellationToken ct);
        Task<IEnumerable<TransactionInfo>> GetTransactionsHistorySeveralAccountsAsync(int skip, int take, CurrencyCode[] additionalCurrencies, CancellationToken ct);
        /// <summary>
        /// These two calls take no cancellation token, unlike the paged queries above.
        /// </summary>
        Task RemoveTransaction(TransactionInfo transaction);
        Task<TransactionInfo> GetOutboundTransaction(int id);
    }
}
