// Stands in for Plugin.Clipboard and ModernHttpClient. The clipboard works: CrossClipboard.Current
// keeps the text in memory (ClipboardService uses it). NativeMessageHandler is a plain .NET
// HttpClientHandler, as the library's own type derives from it, so requests really go out.
using System.Net.Http;
using System.Threading.Tasks;

namespace Plugin.Clipboard.Abstractions
{
    public interface IClipboard
    {
        Task<string> GetTextAsync();
        void SetText(string text);
    }
}

namespace Plugin.Clipboard
{
    public static class CrossClipboard
    {
        private static readonly Abstractions.IClipboard _current = new MemoryClipboard();

        /// <summary>The process's clipboard: the last text set, or null.</summary>
        public static Abstractions.IClipboard Current => _current;

        private sealed class MemoryClipboard : Abstractions.IClipboard
        {
            private readonly object _locker = new object();
            private string _text;

            public Task<string> GetTextAsync()
            {
                lock (_locker)
                    return Task.FromResult(_text);
            }

            public void SetText(string text)
            {
                lock (_locker)
                    _text = text;
            }
        }
    }
}

namespace ModernHttpClient
{
    public class NativeMessageHandler : HttpClientHandler
    {
        public NativeMessageHandler(bool throwOnCaptiveNetwork, bool customSSLVerification)
        {
        }
    }
}
