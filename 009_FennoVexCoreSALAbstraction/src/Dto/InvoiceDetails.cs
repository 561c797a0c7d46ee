/*
 * Invoice data returned when a transfer is initiated: session tokens, nonce, signature, invoice
 * and card ids, and the URLs used to perform the transfer and to poll its status.
 */
namespace FennoVex.Core.SAL.Abstraction.Dto
{
    using System;
    using Newtonsoft.Json;

    public class InvoiceDetails
    {
        public string AccessToken { get; set; }
        public string TokenStatus { get; set; }
        public string Nonce { get; set; }
        public string PerformTransferUrl { get; set; }
        public string TransferStatusUrl { get; set; }
        public string Signature { get; set; }
        public string RetreiveTransferStatusUrl { get; set; }
        /// <summary>
        /// ClientCardId is mapped to the JSON key destinationRef, not to its own name.
        /// </summary>
        [JsonProperty(PropertyName = "destinationRef")]
        public string ClientCardId { get; set; }
        public string InvoiceId { get; set; }
        [JsonProperty(PropertyName = "sourceClientCardId")]
        public string SourceClientCardId { get; set; }

        public string ProcessedPaymentPageUrl { get; set; }

        /// <summary>
        /// Delay is a TimeSpan, so Newtonsoft reads it from a string such as 00:00:05.
        /// </summary>
        [JsonProperty(PropertyName = "Delay")]
        public TimeSpan Delay { get; set; }
    }
}
