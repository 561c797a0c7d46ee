/*
 * Opens a SQLite database file named FennoVex.db in the user's Documents folder and makes sure the
 * country table exists, then exposes the async connection that repositories query.
 */
using FennoVex.Core.DAL.Abstraction.Database;
using FennoVex.Core.DAL.Abstraction.Entities;
using SQLite;
using System;
using System.IO;

namespace FennoVex.Core.DAL.Implemantation.Database
{
    public class DatabaseHelper : IDatabaseHelper
    {
        public void Init()
        {
            var databasePath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments), "FennoVex.db");
            Database = new SQLiteAsyncConnection(databasePath);

            CreateTables();
        }

        /// <summary>
        /// Stays null until Init runs, so any query made before then fails.
        /// </summary>
        public SQLiteAsyncConnection Database { get; private set; }

        private void CreateTables()
        {
            // Waited for, so that the first query cannot run before the table exists.
            Database.CreateTableAsync<CountryEntity>().Wait();
        }
    }
}
