/*
 * Reports a KYC status asynchronously as a true or false result.
 */
using System.Threading;
using System.Threading.Tasks;

namespace FennoVex.Core.BLL.Abstraction.Services
{
    public interface IKYCService
    {
        Task<bool> GetKYCStatusAsync(CancellationToken ct = default);
    }
}
