/*
 * Declares one cancellable, asynchronous update of country data.
 */
using System.Threading;
using System.Threading.Tasks;

namespace FennoVex.Core.BLL.Abstraction.Services.Countries
{
    public interface ICountriesUpdater
    {
        Task UpdateAsync(CancellationToken ct);
    }
}
