namespace FennoVex.Core.SAL.Abstraction.Dto
{
    using Newtonsoft.Json;

    public class CountryDto
    {
        /// <summary>
        /// Gets or sets name of the country.
        /// </summary>
        [JsonProperty(PropertyName = "countryName")]
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets flag of the country.
        /// </summary>
        public string Flag { get; set; }

        /// <summary>
        /// Gets or sets phone code of the country.
        /// </summary>
        public string PhoneCode { get; set; }
    }
}
