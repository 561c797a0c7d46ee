/*
 * Error detail in transfer responses. Cause is an ErrorCause enum, so a cause name outside its
 * members makes deserialization fail.
 */
namespace FennoVex.Core.SAL.Abstraction.Dto
{
    using Newtonsoft.Json;

    public class TransferErrorResponseDto
    {
        [JsonProperty(PropertyName = "cause")]
        public ErrorCause Cause { get; set; }

        [JsonProperty(PropertyName = "code")]
        public string Code { get; set; }

        [JsonProperty(PropertyName = "message")]
        public string Message { get; set; }
    }
}
