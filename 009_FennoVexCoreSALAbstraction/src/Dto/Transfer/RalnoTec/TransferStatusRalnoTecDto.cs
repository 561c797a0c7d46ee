/*
 * Carries the token in the body used to query a RalnoTec transfer's status.
 */
using Newtonsoft.Json;

namespace FennoVex.Core.SAL.Abstraction.Dto.Transfer.RalnoTec
{
    public class TransferStatusRalnoTecDto
    {
       [JsonProperty(PropertyName = "token")]
        public string Token { get; set; }
    }
}
