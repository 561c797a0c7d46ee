/*
 * Expiry month and year of a card, both kept as strings, nested under CardData's expiry key.
 */
namespace FennoVex.Core.SAL.Abstraction.Dto
{
    using Newtonsoft.Json;

    public class CardExpiry
    {
        [JsonProperty(PropertyName = "month")]
        public string Month { get; set; }

        [JsonProperty(PropertyName = "year")]
        public string Year { get; set; }
    }
}
