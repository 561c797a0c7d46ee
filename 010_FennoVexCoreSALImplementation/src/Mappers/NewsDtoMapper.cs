/*
 * Converts news headers between the NewsHeaderModel entity and NewsDto in both directions through
 * the Mapper base class overrides, copying identifier, title and date field for field and nothing
 * else.
 */
using FennoVex.ApiShared.NetStandard.DTO;
using FennoVex.Core.Common;
using FennoVex.Core.SAL.Abstraction.Dto;

namespace FennoVex.Core.SAL.Implementation.Mappers
{
    public class NewsDtoMapper : Mapper<NewsHeaderModel, NewsDto>
    {
        protected override NewsDto MapToModel(NewsHeaderModel entity)
        {
            return new NewsDto
            {
                NewsId = entity.Id,
                Title = entity.Title,
                NewsDate = entity.Date,
            };
        }

        protected override NewsHeaderModel MapToEntity(NewsDto model)
        {
            return new NewsHeaderModel
            {
                Id = model.NewsId,
                Title = model.Title,
                Date = model.NewsDate,
            };
        }
    }
}
