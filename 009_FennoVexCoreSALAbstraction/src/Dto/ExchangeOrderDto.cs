/*
 * One exchange order. Rate and Remainder use the short JSON keys rt and rm, while Id and Uid keep
 * their own names.
 */
namespace FennoVex.Core.SAL.Abstraction.Dto
{
    using Newtonsoft.Json;

    public class ExchangeOrderDto
    {
        public int Id { get; set; }

        public int Uid { get; set; }

        [JsonProperty(PropertyName = "rt")]
        public decimal Rate { get; set; }

        [JsonProperty(PropertyName = "rm")]
        public decimal Remainder { get; set; }
    }
}
