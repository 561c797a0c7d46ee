/*
 * Fetches a personal code string for the given Currency model; the call is cancellable.
 */
using FennoVex.Core.BLL.Abstraction.Models;
using System.Threading;
using System.Threading.Tasks;

namespace FennoVex.Core.SAL.Abstraction.Sevices
{
    public interface IPaymentTerminalRemoteService
    {
        Task<string> GetPersonalCodeAsync(Currency currency, CancellationToken ct);
    }
}
