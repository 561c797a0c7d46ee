/*
 * Carries the order purpose string sent in a PNE transfer request.
 */
namespace FennoVex.Core.SAL.Abstraction.Dto
{
    using Newtonsoft.Json;

    public class Order
    {
        [JsonProperty(PropertyName = "purpose")]
        public string Purpose { get; set; }
    }
}
