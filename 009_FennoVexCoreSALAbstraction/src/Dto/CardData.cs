/*
 * Describes a payment card for JSON exchange: number, security code, and nested expiry and holder
 * objects, each serialized under the camel-case key its attribute names.
 */
namespace FennoVex.Core.SAL.Abstraction.Dto
{
    using Newtonsoft.Json;

    public class CardData
    {
        [JsonProperty(PropertyName = "number")]
        public string Number { get; set; }

        [JsonProperty(PropertyName = "securityCode")]
        public string SecurityCode { get; set; }

        [JsonProperty(PropertyName = "expiry")]
        public CardExpiry Expiry { get; set; }

        [JsonProperty(PropertyName = "holder")]
        public CardHolder Holder { get; set; }
    }
}
