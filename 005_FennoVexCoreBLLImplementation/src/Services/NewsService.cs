/*
 * Fetches news from the remote service, either a page or a single item, and turns each NewsDto
 * into a News model through the injected mapper.
 */
using FennoVex.Core.BLL.Abstraction.Models;
using FennoVex.Core.BLL.Abstraction.Services;
using FennoVex.Core.Common;
using FennoVex.Core.SAL.Abstraction.Dto;
using FennoVex.Core.SAL.Abstraction.Sevices;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace FennoVex.Core.BLL.Implementation.Services
{
    public class NewsService : INewsService
    {
        private INewsRemoteService _newsRemoteService;

        private IMapper<NewsDto, News> _newsMapper;


        public NewsService(INewsRemoteService newsRemoteService, IMapper<NewsDto, News> newsMapper)
        {
            _newsRemoteService = newsRemoteService ?? throw new ArgumentNullException(nameof(newsRemoteService));
            _newsMapper = newsMapper ?? throw new ArgumentNullException(nameof(newsMapper));
        }

        /// <summary>
        /// The remote call takes pageSize, skip and ct, which differs from this method's parameter
        /// order. Select is deferred, so the mapper runs only when the caller enumerates the
        /// result. It runs again on every enumeration, and any mapping exception surfaces at that
        /// point rather than here.
        /// </summary>
        public async Task<System.Collections.Generic.IEnumerable<News>> GetNewsListAsync(CancellationToken ct,int pageSize,int skip=0)
        {
            return (await _newsRemoteService.GetNewsListAsync(pageSize, skip, ct)).Select(x =>
            {
                return _newsMapper.ToModel(x);
            });
        }

        public async Task<News> GetNewsAsync(int newsId, CancellationToken ct)
        {
            NewsDto dto = await _newsRemoteService.GetNewsAsync(newsId, ct);
            // The DTO goes to the mapper as returned, with no null check in this method.
            return _newsMapper.ToModel(dto);
        }
    }
}
