/*
 * RalnoTec transfer request: a token plus flat card details serialized under the snake-case key
 * card_info.
 */
namespace FennoVex.Core.SAL.Abstraction.Dto
{
    using Newtonsoft.Json;

    public class PerformTransferRalnoTecDto
    {
        [JsonProperty(PropertyName = "token")]
        public string Token { get; set; }

        [JsonProperty(PropertyName = "card_info")]
        public CardDataRalnoTec Card { get; set; }
    }
}
