/*
 * PNE perform-transfer response: the inherited error plus an invoice id and a Session, the same
 * type that TransferStatusDto sends for status queries.
 */
namespace FennoVex.Core.SAL.Abstraction.Dto
{
    using Newtonsoft.Json;

    public class PerformTransferResponseDto : TransferResponseDto
    {
        [JsonProperty(PropertyName = "invoiceId")]
        public string InvoiceId { get; set; }
        [JsonProperty(PropertyName = "session")]
        public Session Session { get; set; }
    }
}
