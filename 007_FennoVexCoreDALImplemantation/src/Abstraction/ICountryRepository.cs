/*
 * Stores CountryEntity rows in the device database: add a batch, clear them all, or read them all.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using FennoVex.Core.DAL.Abstraction.Entities;

namespace FennoVex.Core.DAL.Abstraction.Repositories
{
    public interface ICountryRepository
    {
        Task AddRangeAsync(IEnumerable<CountryEntity> countries);

        Task ClearAsync();

        Task<IEnumerable<CountryEntity>> GetAllAsync();
    }
}
