// Stands in for the parts of the phone that the app's Droid classes need the device for: the
// Android key store (kept as a file in the device folder), App Center's crash reports (printed) and
// the picture gallery (a file named at the console).
using System;
using System.Collections.Generic;
using System.IO;
using FennoVex.Core.AL.Abstraction;
using FennoVex.Core.AL.Abstraction.ReportService;
using MvvmCross.Plugins.PictureChooser;
using Newtonsoft.Json;

namespace AndroidHost
{
    /// <summary>
    /// The key store's entries, kept in the device folder so that a second start finds them.
    /// </summary>
    public class DeviceSecureStorage : ISecureStorageService
    {
        private readonly string _path;
        private readonly Dictionary<string, string> _values;

        public DeviceSecureStorage(string deviceDirectory)
        {
            _path = Path.Combine(deviceDirectory, "keystore.json");
            _values = File.Exists(_path)
                ? JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(_path))
                : new Dictionary<string, string>();
        }

        public void Set(string key, string value)
        {
            lock (_values)
            {
                _values[key] = value;
                File.WriteAllText(_path, JsonConvert.SerializeObject(_values));
            }
        }

        public string Get(string key)
        {
            lock (_values)
            {
                return _values.TryGetValue(key, out var value) ? value : null;
            }
        }

        public bool TryGet(string key, out string value)
        {
            value = Get(key);
            return true;
        }

        public void Remove(string key)
        {
            lock (_values)
            {
                _values.Remove(key);
                File.WriteAllText(_path, JsonConvert.SerializeObject(_values));
            }
        }
    }

    /// <summary>
    /// App Center's crash reports: printed on the console.
    /// </summary>
    public class ConsoleErrorTracker : IErrorTracker
    {
        private readonly TextWriter _output;

        public ConsoleErrorTracker(TextWriter output)
        {
            _output = output;
        }

        public void RegisterException(Exception exception)
        {
            _output.WriteLine($"[error report] {exception.GetType().Name}: {exception.Message}");
        }
    }

    /// <summary>
    /// The picture gallery the PictureChooser plugin opens: the picture is the file whose path is
    /// typed next; "cancel" or an empty line leaves the gallery without one.
    /// </summary>
    public class DeviceGallery : IMvxPictureChooserTask
    {
        private readonly Screen _screen;

        public DeviceGallery(Screen screen)
        {
            _screen = screen;
        }

        public void ChoosePictureFromLibrary(int maxPixelDimension, int percentQuality, Action<Stream> pictureAvailable, Action assumeCancelled)
        {
            _screen.AskAsync("[gallery] picture file:").ContinueWith(t =>
            {
                var path = t.Result.Trim();
                if (path.Length == 0 || path.Equals("cancel", StringComparison.OrdinalIgnoreCase) || !File.Exists(path))
                {
                    assumeCancelled();
                    return;
                }
                using (var stream = File.OpenRead(path))
                {
                    pictureAvailable(stream);
                }
            });
        }
    }
}
