/*
 * Retrieves the exchange balance as a plain decimal with no currency attached.
 */
using System.Threading;
using System.Threading.Tasks;

namespace FennoVex.Core.SAL.Abstraction.Sevices
{
    public interface IExchangeBalanceRemoteService
    {
        Task<decimal> RetrieveBalanceAsync(CancellationToken ct);
    }
}
