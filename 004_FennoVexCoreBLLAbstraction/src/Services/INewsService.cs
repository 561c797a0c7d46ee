/*
 * Fetches news one page at a time using pageSize and skip, or fetches a single item by its id.
 */
using FennoVex.Core.BLL.Abstraction.Models;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace FennoVex.Core.BLL.Abstraction.Services
{
    public interface INewsService
    {
        Task<IEnumerable<News>> GetNewsListAsync(CancellationToken ct, int pageSize, int skip);
        Task<News> GetNewsAsync(int newsId, CancellationToken ct = default);
    }
}
