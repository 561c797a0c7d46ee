/*
 * Groups the repositories; Country gives the country store.
 */
using FennoVex.Core.DAL.Abstraction.Repositories;

namespace FennoVex.Core.DAL.Abstraction.UnitOfWork
{
    public interface IUnitOfWork
    {
        ICountryRepository Country { get; }
    }
}
