/*
 * RalnoTec perform-transfer response. The charge_link value lands in RedirectUrl, alongside the
 * inherited error fields.
 */
namespace FennoVex.Core.SAL.Abstraction.Dto
{
    using Newtonsoft.Json;

    public class PerformTransferResponseRalnoTecDto : TransferResponseRalnoTecDto
    {
        [JsonProperty(PropertyName = "charge_link")]
        public string RedirectUrl { get; set; }
    }
}
