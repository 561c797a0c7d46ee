/*
 * State for a detailed news view model, carrying only the news item's id.
 */
namespace FennoVex.Core.AL.Abstraction
{
    public class NewsDetailedViewModelState
    {
        public int NewsId { get; set; }
    }
}
