/*
 * Paged info messages with read tracking: fetch them by skip and take, mark the listed ids as
 * read, and count the unread ones.
 */
using FennoVex.Core.SAL.Abstraction.Dto;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace FennoVex.Core.SAL.Abstraction.Sevices
{
    public interface IInfoMessagesRemoteService
    {
        Task<IEnumerable<InfoMessageDto>> GetMessagesAsync(int skip, int take, CancellationToken ct);
        /// <summary>
        /// setAllAsRead is optional and defaults to false.
        /// </summary>
        Task MarkAsReadAsync(string[] messageIds, CancellationToken ct, bool setAllAsRead = false);
        Task<int> GetUnreadMessagesCountAsync(CancellationToken ct);
    }
}
