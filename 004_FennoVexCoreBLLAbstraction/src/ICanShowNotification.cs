/*
 * Contract for anything that can show a Notification asynchronously.
 */
using FennoVex.Core.BLL.Abstraction.Models;
using System.Threading.Tasks;

namespace FennoVex.Core.BLL.Abstraction
{
    public interface ICanShowNotification
    {
        Task ShowNotification(Notification notification);
    }
}
