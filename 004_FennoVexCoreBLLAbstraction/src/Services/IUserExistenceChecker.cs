/*
 * Checks asynchronously whether a user exists by email or phone for a transfer type, and exposes
 * the last outcome through LastResult next to a parameterless Refresh.
 */
using FennoVex.ApiShared;
using FennoVex.Core.BLL.Abstraction.Models;
using System.Threading;
using System.Threading.Tasks;

namespace FennoVex.Core.BLL.Abstraction.Services
{
    public interface IUserExistenceChecker
    {
        UserExistanceCheckResult LastResult { get; }
        Task<bool> CheckByEmailOrPhoneAsync(string email, TransferTypes type, CancellationToken cancellationToken);
        void Refresh();
    }
}
