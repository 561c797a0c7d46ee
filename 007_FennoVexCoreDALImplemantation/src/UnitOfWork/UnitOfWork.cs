/*
 * Serves as the data-access entry point: on construction it initialises the database helper, which
 * opens the connection and creates the tables, then exposes the country repository.
 */
using System;
using FennoVex.Core.DAL.Abstraction.Database;
using FennoVex.Core.DAL.Abstraction.Repositories;
using FennoVex.Core.DAL.Abstraction.UnitOfWork;

namespace FennoVex.Core.DAL.Implemantation.UnitOfWork
{
    public class UnitOfWork : IUnitOfWork
    {
        private readonly IDatabaseHelper _databaseHelper = null;

        public UnitOfWork(ICountryRepository countryRepository, IDatabaseHelper databaseHepler)
        {
            _databaseHelper = databaseHepler ?? throw new ArgumentNullException(nameof(databaseHepler));
            // Must run before any repository call, since the connection stays null until Init.
            _databaseHelper.Init();

            Country = countryRepository ?? throw new ArgumentNullException(nameof(countryRepository));
        }

        public ICountryRepository Country { get; }
    }
}
