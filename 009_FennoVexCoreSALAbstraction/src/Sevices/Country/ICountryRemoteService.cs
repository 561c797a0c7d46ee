/*
 * Fetches the countries the service reports as available, as a cancellable list of CountryDto
 * items.
 */
using FennoVex.Core.SAL.Abstraction.Dto;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace FennoVex.Core.SAL.Abstraction.Sevices.Country
{
    public interface ICountryRemoteService
    {
        Task<List<CountryDto>> RetrieveAvailableCountriesAsync(CancellationToken ct);
    }
}
