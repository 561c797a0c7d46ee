/*
 * RalnoTec status response mapped from snake-case keys. It holds the order id and slug, completion
 * and authorization flags, status, amount, card number, description and state code and text,
 * besides the inherited error fields.
 */
namespace FennoVex.Core.SAL.Abstraction.Dto
{
    using Newtonsoft.Json;

    public class TransferStatusResponseRalnoTecDto : TransferResponseRalnoTecDto
    {
        /// <summary>
        /// OrderID is an int, so a missing order_id leaves it at 0.
        /// </summary>
        [JsonProperty(PropertyName = "order_id")]
        public int OrderID { get; set; }

        [JsonProperty(PropertyName = "order_slug")]
        public string OrderSlug { get; set; }

        /// <summary>
        /// IsCompleted and IsAuthorization default to false when their keys are absent.
        /// </summary>
        [JsonProperty(PropertyName = "is_completed")]
        public bool IsCompleted { get; set; }

        [JsonProperty(PropertyName = "status")]
        public string Status { get; set; }

        [JsonProperty(PropertyName = "amount")]
        public int Amount { get; set; }

        [JsonProperty(PropertyName = "card_number")]
        public string CardNumber { get; set; }

        [JsonProperty(PropertyName = "is_authorization")]
        public bool IsAuthorization { get; set; }

        [JsonProperty(PropertyName = "description")]
        public string Description { get; set; }

        [JsonProperty(PropertyName = "state_code")]
        public string StateCode { get; set; }

        [JsonProperty(PropertyName = "state_description")]
        public string StateDescription { get; set; }
    }
}
