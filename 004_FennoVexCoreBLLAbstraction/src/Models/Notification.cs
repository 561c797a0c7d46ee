/*
 * Model for a notification with a title, a body and a date kept as a string.
 */
namespace FennoVex.Core.BLL.Abstraction.Models
{
    public class Notification
    {
        public string Title { get; set; }

        public string Body { get; set; }

        public string Date { get; set; }
    }
}
