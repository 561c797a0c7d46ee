/*
 * Reads one exchange balance as a decimal, asynchronously and with a cancellation token.
 */
using System.Threading;
using System.Threading.Tasks;

namespace FennoVex.Core.BLL.Abstraction.Services.Balance
{
    public interface IExchangeBalanceService
    {
        Task<decimal> RetrieveBalanceAsync(CancellationToken ct);
    }
}
