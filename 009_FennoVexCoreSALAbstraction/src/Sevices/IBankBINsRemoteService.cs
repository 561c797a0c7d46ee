/*
 * Retrieves bank BINs as a string array; no cancellation token is accepted.
 */
using System.Threading.Tasks;

namespace FennoVex.Core.SAL.Abstraction.Sevices
{
    public interface IBankBINsRemoteService
    {
        Task<string[]> RetrieveBankBINsAsync();
    }
}
