/*
 * A parameter object that carries the id of the news item to open.
 */
namespace FennoVex.Core.MvvmCore
{
    public class NewsDetailedNavigation
    {
        public int NewsId { get; set; }
    }
}
