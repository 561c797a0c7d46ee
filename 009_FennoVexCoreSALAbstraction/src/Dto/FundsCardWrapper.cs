/*
 * Holds a funds source or destination as full CardData, as a CardReference, or both, under the
 * card and reference keys.
 */
namespace FennoVex.Core.SAL.Abstraction.Dto
{
    using Newtonsoft.Json;

    public class FundsCardWrapper
    {
        [JsonProperty(PropertyName = "card")]
        public CardData Card { get; set; }

        [JsonProperty(PropertyName = "reference")]
        public CardReference Reference { get; set; }
    }
}
