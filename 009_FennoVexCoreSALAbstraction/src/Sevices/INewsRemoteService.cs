/*
 * Reads news: a page of NewsDto items, or one item by its id.
 */
using FennoVex.Core.SAL.Abstraction.Dto;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace FennoVex.Core.SAL.Abstraction.Sevices
{
    public interface INewsRemoteService
    {
        /// <summary>
        /// pageSize comes before skip here, the reverse of the skip/take order used elsewhere.
        /// </summary>
        Task<IEnumerable<NewsDto>> GetNewsListAsync(int pageSize, int skip, CancellationToken ct);
        Task<NewsDto> GetNewsAsync(int newsId, CancellationToken ct);
    }
}
