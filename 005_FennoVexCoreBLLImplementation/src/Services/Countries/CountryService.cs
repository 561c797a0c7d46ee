/*
 * Serves the country list to the business layer from local storage and starts refreshes.
 * GetCountriesAsync reads all stored CountryEntity rows and maps them to models.
 * UpdateCountriesAsync hands the refresh to ICountriesUpdater, which replaces the stored rows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using FennoVex.Core.SAL.Abstraction.Sevices.Country;
using FennoVex.Core.BLL.Abstraction.Models;
using FennoVex.Core.Common;
using FennoVex.Core.DAL.Abstraction.Entities;
using FennoVex.Core.DAL.Abstraction.UnitOfWork;
using FennoVex.Core.BLL.Abstraction.Services.Countries;

namespace FennoVex.Core.BLL.Implementation.Services.Countries
{
    public class CountryService : ICountryService
    {
        private readonly ICountriesUpdater _countriesUpdater;
        private readonly IUnitOfWork _unitOfWork;
        private readonly IMapper<CountryEntity, Country> _countryEntityMapper;

        public CountryService(ICountriesUpdater countriesUpdater, IMapper<CountryEntity, Country> countryEntityMapper, IUnitOfWork unitOfWork)
        {
            _countriesUpdater = countriesUpdater ?? throw new ArgumentNullException(nameof(countriesUpdater));
            _unitOfWork = unitOfWork ?? throw new ArgumentNullException(nameof(unitOfWork));
            _countryEntityMapper = countryEntityMapper ?? throw new ArgumentNullException(nameof(countryEntityMapper));
        }

        public async Task<List<Country>> GetCountriesAsync()
        {
            var entities = await _unitOfWork.Country.GetAllAsync();
            return entities.Select(item =>
            {
                // Stored codes have no plus sign, so '7' is returned as '+7'. The prefix is
                // written onto the entity object itself before mapping, which is how the model
                // gets the prefixed value.
                item.PhoneCode = "+" + item.PhoneCode;
                return _countryEntityMapper.ToModel(item);
            }).ToList();
        }

        public async Task UpdateCountriesAsync(CancellationToken ct)
        {
            // After this completes, GetCountriesAsync returns the newly stored set.
            await _countriesUpdater.UpdateAsync(ct);
        }
    }


}
