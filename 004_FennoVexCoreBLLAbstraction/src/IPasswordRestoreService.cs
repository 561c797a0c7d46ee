/*
 * Contract that restores a password for a given email address.
 */
using System.Threading.Tasks;

namespace FennoVex.Core.BLL.Abstraction
{
    public interface IPasswordRestoreService
    {
        Task RestorePassword(string email);
    }
}
