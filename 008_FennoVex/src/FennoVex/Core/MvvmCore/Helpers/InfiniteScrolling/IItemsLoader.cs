/*
 * Contract for loading further items asynchronously, with an optional cancellation token.
 */
using System.Threading;
using System.Threading.Tasks;

namespace FennoVex.Core.MvvmCore.Helpers.InfiniteScrolling
{
    public interface IItemsLoader
    {
        Task LoadMoreItemsAsync(CancellationToken ct = default);
    }
}
