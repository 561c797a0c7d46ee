using FennoVex.ApiShared.NetStandard.DTO;
using FennoVex.Core.Common;
using FennoVex.Core.SAL.Abstraction.Dto;

namespace FennoVex.Core.SAL.Implementation.Mappers
{
    /// <summary>
    /// Maps a whole news article to a news item and back, field by field, body and image
    /// included.
    /// </summary>
    public class NewsDtoMapperArticle : Mapper<NewsArticleModel, NewsDto>
    {
        protected override NewsDto MapToModel(NewsArticleModel entity)
        {
            return new NewsDto
            {
                NewsId = entity.Id,
                Title = entity.Title,
                Body = entity.Body,
                NewsDate = entity.Date,
                Image = entity.Image,
            };
        }

        protected override NewsArticleModel MapToEntity(NewsDto model)
        {
            return new NewsArticleModel
            {
                Id = model.NewsId,
                Title = model.Title,
                Body = model.Body,
                Date = model.NewsDate,
                Image = model.Image,
            };
        }
    }
}
