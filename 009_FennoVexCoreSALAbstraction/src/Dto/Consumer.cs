/*
 * Wraps the client Device under the consumer key of a PNE transfer request.
 */
namespace FennoVex.Core.SAL.Abstraction.Dto
{
    using Newtonsoft.Json;

    public class Consumer
    {
        [JsonProperty(PropertyName = "device")]
        public Device Device { get; set; }
    }
}
