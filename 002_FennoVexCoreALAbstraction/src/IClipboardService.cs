/*
 * Copies text to the platform clipboard, as an awaitable task.
 */
using System.Threading.Tasks;

namespace FennoVex.Core.AL.Abstraction
{
    public interface IClipboardService
    {
        Task CopyToClipboard(string text);
    }
}
