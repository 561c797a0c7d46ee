/*
 * Converts news items between the service-layer NewsDto and the business News model by copying the
 * id, title, date, body and image one for one. Neither override checks its argument, so a null
 * input throws when its first property is read.
 */
using FennoVex.Core.BLL.Implementation.Mappers;
using FennoVex.Core.Common;
using SalModels = FennoVex.Core.SAL.Abstraction.Dto;
using ApiDto = FennoVex.ApiShared.DTO;
using Models = FennoVex.Core.BLL.Abstraction.Models;
using FennoVex.Core.SAL.Abstraction.Dto;

namespace FennoVex.Core.BLL.Implementation.Mappers
{
    public class NewsMapper : Mapper<NewsDto, Models.News>
    {
        protected override Models.News MapToModel(NewsDto entity)
        {
            return new Models.News()
            {
                NewsId = entity.NewsId,
                Title = entity.Title,
                NewsDate = entity.NewsDate,
                Body = entity.Body,
                Image = entity.Image
            };
        }

        /// <summary>
        /// Inverse of MapToModel, so a round trip keeps all five fields equal.
        /// </summary>
        protected override NewsDto MapToEntity(Models.News model)
        {
            return new NewsDto
            {
                NewsId = model.NewsId,
                Title = model.Title,
                NewsDate = model.NewsDate,
                Body = model.Body,
                Image = model.Image
            };
        }
    }
}
