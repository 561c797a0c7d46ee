/*
 * PNE status response: state, redirect URL, numeric error code and message, and processed payment
 * page URL, on top of the inherited error object.
 */
namespace FennoVex.Core.SAL.Abstraction.Dto
{
    using Newtonsoft.Json;

    public class TransferStatusResponseDto : TransferResponseDto
    {
        /// <summary>
        /// If the state key is missing, State stays at NONE, the zero value.
        /// </summary>
        [JsonProperty(PropertyName = "state")]
        public TransferStatusPNE State { get; set; }

        [JsonProperty(PropertyName = "redirectUrl")]
        public string RedirectUrl { get; set; }

        [JsonProperty(PropertyName = "errorCode")]
        public int ErrorCode { get; set; }

        [JsonProperty(PropertyName = "errorMessage")]
        public string ErrorMessage { get; set; }

        [JsonProperty(PropertyName = "ProcessedPaymentPageUrl")]
        public string ProcessedPaymentPageUrl { get; set; }
    }
}
