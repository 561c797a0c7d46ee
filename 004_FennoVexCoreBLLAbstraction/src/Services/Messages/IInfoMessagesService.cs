/*
 * Pages info messages with skip and take, marks one message by id or all messages as read, and
 * counts the unread ones.
 */
using FennoVex.Core.BLL.Abstraction.Models;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace FennoVex.Core.BLL.Abstraction.Services.Messages
{
    public interface IInfoMessagesService
    {
        /// <summary>
        /// The token has no default here, unlike in the other three calls.
        /// </summary>
        Task<IEnumerable<InfoMessage>> GetMessagesAsync(int skip, int take, CancellationToken ct);
        Task MarkAsReadAsync(string messageId, CancellationToken ct = default);
        Task MarkAllAsReadAsync(CancellationToken ct = default);
        Task<int> GetUnreadMessagesCountAsync(CancellationToken ct = default);
    }
}
