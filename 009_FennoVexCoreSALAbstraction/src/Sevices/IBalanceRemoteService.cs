/*
 * Fetches a single Money balance; the token defaults to CancellationToken.None.
 */
using FennoVex.ApiShared.DTO;
using System.Threading;
using System.Threading.Tasks;

namespace FennoVex.Core.SAL.Abstraction.Sevices
{
    public interface IBalanceRemoteService
    {
        Task<Money> GetBalance(CancellationToken ct = default(CancellationToken));
    }
}
