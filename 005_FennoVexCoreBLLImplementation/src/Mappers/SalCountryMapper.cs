/*
 * Maps countries between the service-layer CountryDto and the business Country model by copying
 * name, flag and phone code in both directions. Neither override checks for null, so a null
 * argument throws when its first property is read.
 */
using FennoVex.Core.BLL.Implementation.Mappers;
using FennoVex.Core.Common;

using SalModels = FennoVex.Core.SAL.Abstraction.Dto;
using ApiDto = FennoVex.ApiShared.DTO;
using Models = FennoVex.Core.BLL.Abstraction.Models;
using FennoVex.Core.SAL.Abstraction.Dto;

namespace FennoVex.Core.BLL.Implementation.Mappers
{
	public class SalCountryMapper : Mapper<CountryDto, Models.Country>
	{

		protected override CountryDto MapToEntity(Models.Country model)
		{
			return new CountryDto
			{				
				Name = model.Name,
				Flag = model.Flag,
				PhoneCode = model.PhoneCode
			};
		}

		protected override Models.Country MapToModel(CountryDto entity)
		{
            return new Models.Country
            {
                Name = entity.Name,
                Flag = entity.Flag,
                PhoneCode = entity.PhoneCode

            };
		}
	}
}
