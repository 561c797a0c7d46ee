using SQLite;

namespace FennoVex.Core.DAL.Abstraction.Database
{
    /// <summary>
    /// Opens the app's database.
    /// </summary>
    public interface IDatabaseHelper
    {
        void Init();

        SQLiteAsyncConnection Database { get; }
    }
}
