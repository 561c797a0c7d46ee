using SQLite;

namespace FennoVex.Core.DAL.Abstraction.Entities
{
    /// <summary>
    /// A country whose phone code the server allows, as stored on the device.
    /// </summary>
    public class CountryEntity
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }

        public string Name { get; set; }

        public string PhoneCode { get; set; }

        public string Flag { get; set; }
    }
}
