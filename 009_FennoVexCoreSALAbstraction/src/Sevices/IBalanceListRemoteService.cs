/*
 * Fetches the balance list as a sequence of Money values; the call accepts a cancellation token.
 */
using FennoVex.ApiShared.DTO;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace FennoVex.Core.SAL.Abstraction.Sevices
{
    public interface IBalanceListRemoteService
    {
        Task<IEnumerable<Money>> GetBalanceListAsync(CancellationToken ct);
    }
}
