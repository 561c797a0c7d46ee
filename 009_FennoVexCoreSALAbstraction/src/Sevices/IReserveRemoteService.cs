/*
 * Fetches a reserve amount as a decimal; no cancellation token is accepted.
 */
using System.Threading.Tasks;

namespace FennoVex.Core.SAL.Abstraction.Sevices
{
    public interface IReserveRemoteService
    {
        Task<decimal> GetReserve();
    }
}
