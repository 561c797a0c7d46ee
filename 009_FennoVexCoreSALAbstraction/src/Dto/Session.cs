/*
 * Credentials shared by the PNE perform-transfer request, its response and the status query:
 * access token, nonce, signature and token, each under its camel-case key.
 */
namespace FennoVex.Core.SAL.Abstraction.Dto
{
    using Newtonsoft.Json;

    public class Session
    {
        [JsonProperty(PropertyName = "accessToken")]
        public string AccessToken { get; set; }

        [JsonProperty(PropertyName = "nonce")]
        public string Nonce { get; set; }

        [JsonProperty(PropertyName = "signature")]
        public string Signature { get; set; }

        [JsonProperty(PropertyName = "token")]
        public string Token { get; set; }
    }
}
