/*
 * Identifies a card by its client card id instead of full details, while still carrying the
 * security code.
 */
namespace FennoVex.Core.SAL.Abstraction.Dto
{
    using Newtonsoft.Json;

    public class CardReference
    {
        [JsonProperty(PropertyName = "clientCardId")]
        public string ClientCardId { get; set; }

        [JsonProperty(PropertyName = "securityCode")]
        public string SecurityCode { get; set; }
    }
}
