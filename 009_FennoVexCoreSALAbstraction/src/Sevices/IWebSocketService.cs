/*
 * Generic subscription contract: subscribe, unsubscribe, and DataUpdated events carrying T
 * payloads. resync defaults to true.
 */
using System;
using System.Threading.Tasks;

namespace FennoVex.Core.SAL.Abstraction.Sevices
{
    public interface IWebSocketService<T>
    {
        Task SubscribeToUpdates(bool resync = true);
        Task UnsubscribeToUpdatesAsync();
        event EventHandler<T> DataUpdated;
    }
}
