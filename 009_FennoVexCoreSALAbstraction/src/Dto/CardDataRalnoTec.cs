/*
 * Flat card shape sent under card_info in PerformTransferRalnoTecDto. Unlike CardData, expiry
 * month, year and holder name are plain top-level strings, not nested objects.
 */
namespace FennoVex.Core.SAL.Abstraction.Dto
{
    using Newtonsoft.Json;

    public class CardDataRalnoTec
    {
        [JsonProperty(PropertyName = "number")]
        public string Number { get; set; }

        [JsonProperty(PropertyName = "month")]
        public string Month { get; set; }

        [JsonProperty(PropertyName = "year")]
        public string Year { get; set; }

        [JsonProperty(PropertyName = "cvv")]
        public string CVV { get; set; }

        [JsonProperty(PropertyName = "holder")]
        public string Holder { get; set; }
    }
}
