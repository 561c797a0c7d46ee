/*
 * Returns the country list asynchronously and refreshes it through a cancellable update; reading
 * the list takes no cancellation token.
 */
using FennoVex.Core.BLL.Abstraction.Models;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace FennoVex.Core.BLL.Abstraction.Services.Countries
{
    public interface ICountryService
    {
        Task<List<Country>> GetCountriesAsync();
        Task UpdateCountriesAsync(CancellationToken ct);
    }
}
