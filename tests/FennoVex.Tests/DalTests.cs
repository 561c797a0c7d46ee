/*
 * Checks that the country repository, reached through a UnitOfWork built over a DatabaseHelper,
 * writes a FennoVex.db file under the Documents folder of HOME, returns rows in the order they
 * were added and empties the table on ClearAsync. HOME is switched to a fresh temporary folder for
 * the test and put back in the finally block.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using FennoVex.Core.DAL.Abstraction.Entities;
using FennoVex.Core.DAL.Implemantation.Database;
using FennoVex.Core.DAL.Implemantation.Repositories.Country;
using FennoVex.Core.DAL.Implemantation.UnitOfWork;
using Xunit;

namespace FennoVex.Tests
{
    /// <summary>
    /// Tests in one xUnit collection run one after another, which matters because HOME is
    /// process-wide and other tests in the collection change the environment too.
    /// </summary>
    [Collection("App")]
    public class DalTests
    {
        [Fact]
        public async Task CountryRepository_stores_lists_and_clears_countries_in_the_database_file()
        {
            var home = Directory.CreateTempSubdirectory("fennovex-dal").FullName;
            Directory.CreateDirectory(Path.Combine(home, "Documents"));
            // Saved so the finally block can restore it; if HOME was unset this is null, and
            // setting null removes the variable again.
            var previousHome = Environment.GetEnvironmentVariable("HOME");
            Environment.SetEnvironmentVariable("HOME", home);
            try
            {
                var helper = new DatabaseHelper();
                var unitOfWork = new UnitOfWork(new CountryRepository(helper), helper);

                await unitOfWork.Country.AddRangeAsync(new[]
                {
                    new CountryEntity { Name = "Finland", PhoneCode = "358", Flag = "fi" },
                    new CountryEntity { Name = "Russia", PhoneCode = "7", Flag = "ru" }
                });
                Assert.True(File.Exists(Path.Combine(home, "Documents", "FennoVex.db")));

                var stored = (await unitOfWork.Country.GetAllAsync()).ToList();
                Assert.Equal(new[] { "Finland", "Russia" }, stored.Select(c => c.Name));
                Assert.Equal("358", stored[0].PhoneCode);

                await unitOfWork.Country.ClearAsync();
                Assert.Empty(await unitOfWork.Country.GetAllAsync());
                await helper.Database.CloseAsync();
            }
            finally
            {
                Environment.SetEnvironmentVariable("HOME", previousHome);
            }
        }
    }
}
