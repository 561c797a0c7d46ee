/*
 * Copies exchange orders between ExchangeOrderDto and the business ExchangeOrder model in both
 * directions. Only the id, uid, rate and remainder are carried over. Converting one way and back
 * yields equal values for those four. Neither override checks for a null argument.
 */
using FennoVex.Core.BLL.Implementation.Mappers;
using FennoVex.Core.Common;
using FennoVex.Core.SAL.Abstraction.Dto;
using Models = FennoVex.Core.BLL.Abstraction.Models;

namespace FennoVex.Core.BLL.Implementation.Mappers
{
    public class OrderMapper : Mapper<ExchangeOrderDto, Models.ExchangeOrder>
	{
        protected override ExchangeOrderDto MapToEntity(Models.ExchangeOrder model)
        {
            return new ExchangeOrderDto
            {
                Id = model.Id,
                Uid = model.Uid,
                Rate = model.Rate,
                Remainder = model.Remainder
            };
        }

        protected override Models.ExchangeOrder MapToModel(ExchangeOrderDto entity)
        {
            return new Models.ExchangeOrder
            {
                Id = entity.Id,
                Uid = entity.Uid,
                Rate = entity.Rate,
                Remainder = entity.Remainder
            };            
        }
    }
}
