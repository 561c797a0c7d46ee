/*
 * One news item with id, title, body, date and image string, serialized under the property names.
 */
namespace FennoVex.Core.SAL.Abstraction.Dto
{
    using System;
    
    public class NewsDto
    {
        public int NewsId { get; set; }
        public string Title { get; set; }
        public string Body { get; set; }
        public DateTime NewsDate { get; set; }
        public string Image { get; set; }
    }
}
