/*
 * Implements the clipboard abstraction over the cross-platform clipboard plugin, writing text to
 * it and reading text back.
 */
using FennoVex.Core.AL.Abstraction;
using Plugin.Clipboard;
using System.Threading.Tasks;

namespace FennoVex.Droid
{
    public class ClipboardService : IClipboardService
    {
        public ClipboardService()
        {
        }

        public async Task CopyToClipboard(string text)
        {
            // The method has no await, so its task completes as soon as the text is set.
            CrossClipboard.Current.SetText(text);
        }

        public async Task<string> PasteFromClipboard()
        {
            return await CrossClipboard.Current.GetTextAsync();
        }
    }
}
