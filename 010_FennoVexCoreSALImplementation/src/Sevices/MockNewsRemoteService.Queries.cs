/*
 * Mock news queries served from the in-memory _newsList: the list call returns that whole
 * collection, and the single-item call picks the entry whose NewsId equals newsId.
 */
using FennoVex.Core.SAL.Abstraction.Dto;
using FennoVex.Core.SAL.Abstraction.Sevices;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace FennoVex.Core.SAL.Implementation.Sevices
{
    public partial class MockNewsRemoteService : INewsRemoteService
    {
        public async Task<IEnumerable<NewsDto>> GetNewsListAsync(int take, int skip, CancellationToken ct)
        {
            return _newsList;
        }

        public async Task<NewsDto> GetNewsAsync(int newsId, CancellationToken ct)
        {
            return _newsList.Find(x => x.NewsId == newsId);
        }
    }
}
