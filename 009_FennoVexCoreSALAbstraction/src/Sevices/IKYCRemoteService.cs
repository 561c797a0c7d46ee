/*
 * Fetches KYC status as a single boolean; the call is cancellable.
 */
using System.Threading;
using System.Threading.Tasks;

namespace FennoVex.Core.SAL.Abstraction.Sevices
{
    public interface IKYCRemoteService
    {
        Task<bool> GetKYCStatusAsync(CancellationToken ct);
    }
}
