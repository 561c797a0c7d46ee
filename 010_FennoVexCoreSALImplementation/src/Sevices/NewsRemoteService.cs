/*
 * Fetches news from the news server over REST and maps the wire models to NewsDto. The list call
 * requests NewsHeaderModel items and maps them with _newsDtoMapper. The single-article call
 * requests a NewsArticleModel with the auth token from GetAuthToken and maps it with
 * _newsDtoMapperArticle. The REST service, the settings provider and token access come from
 * BaseRemoteService.
 */
using FennoVex.ApiShared.NetStandard.DTO;
using FennoVex.Core.SAL.Abstraction.Dto;
using FennoVex.Core.SAL.Abstraction.Rest;
using FennoVex.Core.SAL.Abstraction.Sevices;
using FennoVex.Core.SAL.Abstraction.Sevices.Authorization;
using FennoVex.Core.SAL.Implementation.Sevices.Reserve;
using FennoVex.Core.AL.Abstraction;
using FennoVex.Core.Common;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace FennoVex.Core.SAL.Implementation.Sevices
{
    public class NewsRemoteService : BaseRemoteService, INewsRemoteService
    {
        private readonly IMapper<NewsHeaderModel, NewsDto> _newsDtoMapper;
        private readonly IMapper<NewsArticleModel, NewsDto> _newsDtoMapperArticle;

        public NewsRemoteService(
            IRestService restService,
            ITokenService tokenService,
            IMapper<NewsHeaderModel, NewsDto> newsDtoMapper,
            IMapper<NewsArticleModel, NewsDto> newsDtoMapperArticle,
            IBuildConfiguration buildConfiguration,
            ISettingsProvider settingsProvider) : base(restService, tokenService, buildConfiguration, settingsProvider)
        {
            _newsDtoMapper = newsDtoMapper ?? throw new ArgumentNullException(nameof(newsDtoMapper));
            _newsDtoMapperArticle = newsDtoMapperArticle ?? throw new ArgumentNullException(nameof(newsDtoMapperArticle));
        }

        /// <summary>
        /// Example: skip 20 and take 10 give "{News}/v1/news?skip=20&amp;take=10".
        /// </summary>
        public string GetUrlStringForList(int skip, int take)
        {
            return $"{_settingsProvider.ServersAdresses.News}/v1/news?skip={skip}&take={take}";
        }

        public string GetUrlString(int newsId)
        {
            return $"{ _settingsProvider.ServersAdresses.News}/v1/news/{newsId}";
        }

        public async Task<IEnumerable<NewsDto>> GetNewsListAsync(int take, int skip, CancellationToken ct)
        {
            // The method receives take before skip, but GetUrlStringForList expects skip first, so
            // the arguments are swapped here to match.
            var url = GetUrlStringForList(skip, take);

            var newsList = await _restService.GetRequestAsync<List<NewsHeaderModel>>(url, ct);

            return _newsDtoMapper.ToModels(newsList);
        }

        public async Task<NewsDto> GetNewsAsync(int newsId, CancellationToken ct)
        {
            // Unlike the list request, the article request carries the auth token.
            var authToken = GetAuthToken();

            var url = GetUrlString(newsId);

            var result = await _restService.GetRequestAsync<NewsArticleModel>(url, ct, authToken);

            return _newsDtoMapperArticle.ToModel(result);
        }
    }
}
