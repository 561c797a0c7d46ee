/*
 * Model for a help topic made of a title and body text.
 */
namespace FennoVex.Core.BLL.Abstraction.Models
{
    public class Topic
    {
        public string Title { get; set; }

        public string Text { get; set; }
    }
}
