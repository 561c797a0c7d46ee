// Stands in for Android's shared preferences (Android.Content.ISharedPreferences, its editor,
// Context.GetSharedPreferences and Android.Preferences.PreferenceManager). This piece works: each
// preferences name is a map kept in <device folder>/shared_prefs/<name>.json, so a second start
// sees the first one's values. The device folder is the environment variable FENNOVEX_DEVICE_DIR,
// by default "fennovex-device" in the system's temp folder.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;

namespace Android.Content
{
    public enum FileCreationMode
    {
        Private = 0,
    }

    /// <summary>
    /// Unlike Android's SharedPreferences, there is no GetAll, GetStringSet or change-listener
    /// registration here, so no caller is ever told of a change.
    /// </summary>
    public interface ISharedPreferences : Android.Runtime.IJavaObject
    {
        bool Contains(string key);
        ISharedPreferencesEditor Edit();
        bool GetBoolean(string key, bool defValue);
        float GetFloat(string key, float defValue);
        int GetInt(string key, int defValue);
        long GetLong(string key, long defValue);
        string GetString(string key, string defValue);
    }

    /// <summary>
    /// Unlike Android's editor, there is no PutStringSet, so the type names Load and Save know
    /// cover only boolean, float, int, long and string.
    /// </summary>
    public interface ISharedPreferencesEditor : Android.Runtime.IJavaObject
    {
        void Apply();
        ISharedPreferencesEditor Clear();
        bool Commit();
        ISharedPreferencesEditor PutBoolean(string key, bool value);
        ISharedPreferencesEditor PutFloat(string key, float value);
        ISharedPreferencesEditor PutInt(string key, int value);
        ISharedPreferencesEditor PutLong(string key, long value);
        ISharedPreferencesEditor PutString(string key, string value);
        ISharedPreferencesEditor Remove(string key);
    }

    public partial class Context
    {
        /// <summary>
        /// The same object for the same name (and device folder) throughout the process.
        /// </summary>
        public virtual ISharedPreferences GetSharedPreferences(string name, FileCreationMode mode)
            => FilePreferences.Get(name);
    }

    /// <summary>
    /// One preferences file: typed values in memory, written as a whole on each commit.
    /// </summary>
    internal sealed class FilePreferences : Java.Lang.Object, ISharedPreferences
    {
        private static readonly Dictionary<string, FilePreferences> _opened = new Dictionary<string, FilePreferences>();

        private readonly object _locker = new object();
        private readonly string _path;
        private readonly Dictionary<string, object> _values = new Dictionary<string, object>();

        private FilePreferences(string path)
        {
            _path = path;
            Load();
        }

        public static FilePreferences Get(string name)
        {
            var deviceDir = Environment.GetEnvironmentVariable("FENNOVEX_DEVICE_DIR");
            if (string.IsNullOrEmpty(deviceDir))
                deviceDir = Path.Combine(Path.GetTempPath(), "fennovex-device");

            var path = Path.GetFullPath(Path.Combine(deviceDir, "shared_prefs", (name ?? "null") + ".json"));
            lock (_opened)
            {
                if (!_opened.TryGetValue(path, out var preferences))
                {
                    preferences = new FilePreferences(path);
                    _opened[path] = preferences;
                }
                return preferences;
            }
        }

        public bool Contains(string key)
        {
            lock (_locker)
                return _values.ContainsKey(key);
        }

        public ISharedPreferencesEditor Edit() => new Editor(this);
        public bool GetBoolean(string key, bool defValue) => Read(key, defValue);
        public float GetFloat(string key, float defValue) => Read(key, defValue);
        public int GetInt(string key, int defValue) => Read(key, defValue);
        public long GetLong(string key, long defValue) => Read(key, defValue);
        public string GetString(string key, string defValue) => Read(key, defValue);

        /// <summary>Like Android, a value stored with another type throws.</summary>
        private T Read<T>(string key, T defValue)
        {
            lock (_locker)
            {
                if (!_values.TryGetValue(key, out var value))
                    return defValue;

                if (value is T typed)
                    return typed;
                // Android throws Java.Lang.ClassCastException here; this stub throws .NET's
                // InvalidCastException, so a catch written for the Java type does not catch it.
                throw new InvalidCastException($"The preference '{key}' holds a {value.GetType().Name}, not a {typeof(T).Name}.");
            }
        }

        /// <summary>Clear first, then the edits in order; a null value removes the key.</summary>
        private void Commit(bool clear, List<KeyValuePair<string, object>> edits)
        {
            lock (_locker)
            {
                if (clear)
                    _values.Clear();

                foreach (var edit in edits)
                {
                    if (edit.Value == null)
                        _values.Remove(edit.Key);
                    else
                        _values[edit.Key] = edit.Value;
                }

                Save();
            }
        }

        private void Load()
        {
            if (!File.Exists(_path))
                return;

            var stored = JsonSerializer.Deserialize<Dictionary<string, StoredValue>>(File.ReadAllText(_path));
            foreach (var pair in stored ?? new Dictionary<string, StoredValue>())
            {
                var text = pair.Value.Value;
                object value;
                switch (pair.Value.Type)
                {
                    case "boolean": value = bool.Parse(text); break;
                    case "float": value = float.Parse(text, CultureInfo.InvariantCulture); break;
                    case "int": value = int.Parse(text, CultureInfo.InvariantCulture); break;
                    case "long": value = long.Parse(text, CultureInfo.InvariantCulture); break;
                    default: value = text; break;
                }
                _values[pair.Key] = value;
            }
        }

        private void Save()
        {
            var stored = new SortedDictionary<string, StoredValue>(StringComparer.Ordinal);
            foreach (var pair in _values)
            {
                var value = pair.Value;
                var type = value is bool ? "boolean" : value is float ? "float" : value is int ? "int" : value is long ? "long" : "string";
                var text = value is bool flag ? (flag ? "true" : "false")
                    : value is float number ? number.ToString("R", CultureInfo.InvariantCulture)
                    : Convert.ToString(value, CultureInfo.InvariantCulture);
                stored[pair.Key] = new StoredValue { Type = type, Value = text };
            }

            Directory.CreateDirectory(Path.GetDirectoryName(_path));
            var temp = _path + ".tmp";
            File.WriteAllText(temp, JsonSerializer.Serialize(stored, new JsonSerializerOptions { WriteIndented = true }));
            File.Move(temp, _path, true);
        }

        private sealed class StoredValue
        {
            public string Type { get; set; }
            public string Value { get; set; }
        }

        private sealed class Editor : Java.Lang.Object, ISharedPreferencesEditor
        {
            private readonly FilePreferences _preferences;
            private readonly List<KeyValuePair<string, object>> _edits = new List<KeyValuePair<string, object>>();
            private bool _clear;

            public Editor(FilePreferences preferences)
            {
                _preferences = preferences;
            }

            /// <summary>Writes at once, like <see cref="Commit"/>.</summary>
            public void Apply() => Commit();

            public ISharedPreferencesEditor Clear()
            {
                lock (_edits)
                    _clear = true;
                return this;
            }

            /// <summary>
            /// Returns true whenever Save returns, unlike Android, where commit returns false when
            /// the write fails; here a failed write throws out of Commit instead.
            /// </summary>
            public bool Commit()
            {
                lock (_edits)
                {
                    _preferences.Commit(_clear, _edits);
                    _edits.Clear();
                    _clear = false;
                }
                return true;
            }

            public ISharedPreferencesEditor PutBoolean(string key, bool value) => Put(key, value);
            public ISharedPreferencesEditor PutFloat(string key, float value) => Put(key, value);
            public ISharedPreferencesEditor PutInt(string key, int value) => Put(key, value);
            public ISharedPreferencesEditor PutLong(string key, long value) => Put(key, value);
            public ISharedPreferencesEditor PutString(string key, string value) => Put(key, value);
            public ISharedPreferencesEditor Remove(string key) => Put(key, null);

            private ISharedPreferencesEditor Put(string key, object value)
            {
                lock (_edits)
                    _edits.Add(new KeyValuePair<string, object>(key, value));
                return this;
            }
        }
    }
}

namespace Android.Preferences
{
    public class PreferenceManager : Java.Lang.Object
    {
        /// <summary>The preferences named "&lt;package name&gt;_preferences", as on Android.</summary>
        public static Android.Content.ISharedPreferences GetDefaultSharedPreferences(Android.Content.Context context)
            => context.GetSharedPreferences((context?.PackageName ?? "app") + "_preferences", Android.Content.FileCreationMode.Private);
    }
}
