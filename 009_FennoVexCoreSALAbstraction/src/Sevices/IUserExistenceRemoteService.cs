/*
 * Checks, as a boolean, whether a user exists by email or phone for a given transfer type.
 */
using FennoVex.ApiShared;
using System.Threading;
using System.Threading.Tasks;

namespace FennoVex.Core.SAL.Abstraction.Sevices
{
    public interface IUserExistenceRemoteService
    {
        Task<bool> CheckByEmailOrPhone(string email, TransferTypes type, CancellationToken cancellationToken);
    }
}
