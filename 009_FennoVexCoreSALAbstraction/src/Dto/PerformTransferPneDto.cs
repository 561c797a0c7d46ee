/*
 * Request body for performing a PNE transfer. It carries the consumer device, order purpose,
 * session credentials, amount and currency, and the source and destination of funds as a card, a
 * reference or both.
 */
namespace FennoVex.Core.SAL.Abstraction.Dto
{
    using Newtonsoft.Json;

    public class PerformTransferPneDto
    {
        [JsonProperty(PropertyName = "consumer")]
        public Consumer Consumer { get; set; }

        [JsonProperty(PropertyName = "order")]
        public Order Order { get; set; }

        [JsonProperty(PropertyName = "session")]
        public Session Session { get; set; }

        [JsonProperty(PropertyName = "transaction")]
        public Transaction Transaction { get; set; }

        [JsonProperty(PropertyName = "destinationOfFunds")]
        public FundsCardWrapper DestinationOfFunds { get; set; }

        [JsonProperty(PropertyName = "sourceOfFunds")]
        public FundsCardWrapper SourceOfFunds { get; set; }

        /// <summary>
        /// SourceData carries full source card details under sourceCard, separately from
        /// SourceOfFunds.
        /// </summary>
        [JsonProperty(PropertyName = "sourceCard")]
        public CardData SourceData { get; set; }
    }
}
