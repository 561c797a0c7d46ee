/*
 * Holds the device serial number that Consumer sends under its device key.
 */
namespace FennoVex.Core.SAL.Abstraction.Dto
{
    using Newtonsoft.Json;

    public class Device
    {
        [JsonProperty(PropertyName = "serialNumber")]
        public string SerialNumber { get; set; }
    }
}
