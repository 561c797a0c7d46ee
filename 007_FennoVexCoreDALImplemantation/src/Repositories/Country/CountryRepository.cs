/*
 * Stores and reads CountryEntity rows through the connection held by an injected IDatabaseHelper,
 * with one awaited sqlite-net call per method. The connection is fetched again on every call, so
 * the helper's Init must already have run.
 */
using FennoVex.Core.DAL.Abstraction.Database;
using FennoVex.Core.DAL.Abstraction.Entities;
using FennoVex.Core.DAL.Abstraction.Repositories;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace FennoVex.Core.DAL.Implemantation.Repositories.Country
{
    public class CountryRepository : ICountryRepository
    {
        private IDatabaseHelper _databaseHepler;

        public CountryRepository(IDatabaseHelper databaseHelper)
        {
            // A null helper is rejected here rather than at the first query.
            _databaseHepler = databaseHelper ?? throw new ArgumentNullException(nameof(databaseHelper));
        }

        public async Task AddAsync(CountryEntity country)
        {
            await _databaseHepler.Database.InsertAsync(country);
        }

        public async Task AddRangeAsync(IEnumerable<CountryEntity> countries)
        {
            await _databaseHepler.Database.InsertAllAsync(countries);
        }

        public async Task ClearAsync()
        {
            await _databaseHepler.Database.DeleteAllAsync<CountryEntity>();
        }

        public async Task<IEnumerable<CountryEntity>> GetAllAsync()
        {
            return await _databaseHepler.Database.Table<CountryEntity>().ToListAsync();
        }

        public async Task<CountryEntity> GetAsync(int id)
        {
            // sqlite-net's GetAsync throws when no row has this primary key instead of returning
            // null.
            return await _databaseHepler.Database.GetAsync<CountryEntity>(id);
        }
    }
}
