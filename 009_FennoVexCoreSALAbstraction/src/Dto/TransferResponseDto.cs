/*
 * Base for PNE transfer responses, carrying the optional error object.
 */
namespace FennoVex.Core.SAL.Abstraction.Dto
{
    using Newtonsoft.Json;

    public class TransferResponseDto
    {
        [JsonProperty(PropertyName = "error")]
        public TransferErrorResponseDto Error { get; set; }
    }
}
