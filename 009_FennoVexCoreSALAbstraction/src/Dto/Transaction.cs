/*
 * Transfer amount and currency, both kept as strings; AmountCentis is serialized under
 * amountCentis.
 */
namespace FennoVex.Core.SAL.Abstraction.Dto
{
    using Newtonsoft.Json;

    public class Transaction
    {
        [JsonProperty(PropertyName = "amountCentis")]
        public string AmountCentis { get; set; }

        [JsonProperty(PropertyName = "currency")]
        public string Currency { get; set; }
    }
}
