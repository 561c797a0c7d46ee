/*
 * Info message with key, title, body and read flag. RetrievingDateTime is read from and written to
 * the JSON key date.
 */
namespace FennoVex.Core.SAL.Abstraction.Dto
{
    using System;
    using Newtonsoft.Json;

    public class InfoMessageDto
    {
        public string MessageKey { get; set; }

        public string Title { get; set; }

        public string Body { get; set; }

        public bool IsRead { get; set; }

        [JsonProperty(PropertyName = "date")]
        public DateTime RetrievingDateTime { get; set; }
    }
}
