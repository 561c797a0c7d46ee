/*
 * Base for RalnoTec responses: a list of error strings and a description, read from errors and
 * description.
 */
namespace FennoVex.Core.SAL.Abstraction.Dto
{
    using Newtonsoft.Json;

    public class TransferResponseRalnoTecDto
    {
        [JsonProperty(PropertyName = "errors")]
        public string[] Errors { get; set; }

        [JsonProperty(PropertyName = "description")]
        public string DescriptionError { get; set; }
    }
}
