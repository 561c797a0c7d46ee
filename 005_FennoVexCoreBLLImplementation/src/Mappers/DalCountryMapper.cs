/*
 * Maps countries between the DAL CountryEntity and the BLL Country model, copying Name, Flag and
 * PhoneCode unchanged both ways.
 */
using FennoVex.Core.Common;
using FennoVex.Core.BLL.Abstraction.Models;
using DalCountry = FennoVex.Core.DAL.Abstraction.Entities.CountryEntity;

namespace FennoVex.Core.BLL.Implementation.Mappers
{
    public class DalCountryMapper : Mapper<DalCountry, Country>
    {
        /// <summary>
        /// Only these three fields are set, so PhoneCode is stored exactly as the model holds it.
        /// Any '+' prefix is added by callers when reading.
        /// </summary>
        protected override DalCountry MapToEntity(Country country) => new DalCountry()
        {
            Name = country.Name,
            Flag = country.Flag,
            PhoneCode = country.PhoneCode ,
        };

        protected override Country MapToModel(DalCountry entity) => new Country()
        {
            Name = entity.Name,
            Flag = entity.Flag,
            PhoneCode = entity.PhoneCode  
        };
    }
}
