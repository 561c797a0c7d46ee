/*
 * Registers a push notification token or removes it; removal takes no token argument.
 */
using System.Threading.Tasks;

namespace FennoVex.Core.SAL.Abstraction.Sevices.Authorization
{
    public interface IPushNotificationService
    {
        Task SendTokenAsync(string token);
        Task RemoveTokenAsync();
    }
}
