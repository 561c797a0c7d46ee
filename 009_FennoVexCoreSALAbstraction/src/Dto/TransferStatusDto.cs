/*
 * Status query body that carries only the PNE Session, under the session key.
 */
namespace FennoVex.Core.SAL.Abstraction.Dto
{
    using Newtonsoft.Json;

    public class TransferStatusDto
    {
        [JsonProperty(PropertyName = "session")]
        public Session Session { get; set; }
    }
}
