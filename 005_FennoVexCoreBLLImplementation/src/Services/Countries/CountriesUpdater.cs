/*
 * Refreshes the locally stored country list from a remote source. Remote country DTOs are mapped
 * to BLL Country models with the SAL mapper, then to DAL entities with the DAL mapper. The
 * resulting entities replace the whole stored set through the unit of work. It is a full replace,
 * not a merge: all stored rows are cleared before the new ones are added.
 */
using FennoVex.Core.BLL.Abstraction.Models;
using FennoVex.Core.BLL.Abstraction.Services.Countries;
using FennoVex.Core.SAL.Abstraction.Dto;
using FennoVex.Core.SAL.Abstraction.Sevices.Country;
using FennoVex.Core.Common;
using FennoVex.Core.DAL.Abstraction.Entities;
using FennoVex.Core.DAL.Abstraction.UnitOfWork;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace FennoVex.Core.BLL.Implementation.Services.Countries
{
    public class CountriesUpdater : ICountriesUpdater
    {
        private readonly ICountryRemoteService _countryRemoteService;
        private readonly IMapper<CountryDto, Country> _salCountryMapper;
        private readonly IMapper<CountryEntity, Country> _dalCountryMapper;
        private readonly IUnitOfWork _unitOfWork;
      

        public CountriesUpdater(ICountryRemoteService countryRemoteService, IUnitOfWork unitOfWork, IMapper<CountryEntity, Country> dalCountryMapper, IMapper<CountryDto, Country> salCountryMapper)
        {
            _countryRemoteService = countryRemoteService ?? throw new ArgumentNullException(nameof(countryRemoteService));
            _salCountryMapper = salCountryMapper ?? throw new ArgumentNullException(nameof(salCountryMapper));
            _dalCountryMapper = dalCountryMapper ?? throw new ArgumentNullException(nameof(dalCountryMapper));
            _unitOfWork = unitOfWork ?? throw new ArgumentNullException(nameof(unitOfWork));
        }

        #region Public methods

        public async Task UpdateAsync(CancellationToken ct)
        {
            // The fetch runs first, so a failed or cancelled request leaves the stored countries
            // untouched.
            var countryDtos = await _countryRemoteService.RetrieveAvailableCountriesAsync(ct);

            // ToList forces the SAL mapping to run now, so a mapping error also surfaces before
            // anything is cleared.
            var countriesModels = countryDtos.Select(country => _salCountryMapper.ToModel(country)).ToList();

            // Clearing removes every stored country. If the remote list was empty, storage stays
            // empty afterwards.
            await _unitOfWork.Country.ClearAsync();

            // The token is not passed to the repository calls, so cancellation only affects the
            // remote fetch.
            await _unitOfWork.Country.AddRangeAsync(countriesModels.Select(country => _dalCountryMapper.ToEntity(country)).ToList());
        }
        #endregion
    }

}
