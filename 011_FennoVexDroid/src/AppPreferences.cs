/*
 * Wraps the default shared preferences of the given context with typed getters and setters. The
 * constructor creates one editor, and every write method of the instance uses it. Writes therefore
 * build up in a batch until Commit is called on that same instance, while getters read the
 * preferences directly. Each getter returns the default that was passed in when the key is absent.
 */
using Android.Content;
using Android.Preferences;

namespace FennoVex.Droid
{
    /// <summary>
    /// The app's default shared preferences. Puts, removes and clears wait in one editor until
    /// Commit; reads see committed values only.
    /// </summary>
    public class AppPreferences
    {
        private readonly ISharedPreferences _preferences;
        private readonly ISharedPreferencesEditor _editor;

        public AppPreferences(Context context)
        {
            _preferences = PreferenceManager.GetDefaultSharedPreferences(context);
            // This editor serves every batch for the life of the instance, including batches
            // started after a Commit.
            _editor = _preferences.Edit();
        }

        public string GetString(string key, string defValue)
        {
            return _preferences.GetString(key, defValue);
        }

        public void PutString(string key, string value)
        {
            _editor.PutString(key, value);
        }

        public float GetFloat(string key, float defValue)
        {
            return _preferences.GetFloat(key, defValue);
        }

        public void PutFloat(string key, float value)
        {
            _editor.PutFloat(key, value);
        }

        public int GetInt(string key, int defValue)
        {
            return _preferences.GetInt(key, defValue);
        }

        public void PutInt(string key, int value)
        {
            _editor.PutInt(key, value);
        }

        public bool GetBoolean(string key, bool defValue)
        {
            return _preferences.GetBoolean(key, defValue);
        }

        public void PutBoolean(string key, bool value)
        {
            _editor.PutBoolean(key, value);
        }

        public long GetLong(string key, long defValue)
        {
            return _preferences.GetLong(key, defValue);
        }

        public void PutLong(string key, long value)
        {
            _editor.PutLong(key, value);
        }

        public bool Contains(string key)
        {
            return _preferences.Contains(key);
        }

        public void Remove(string key)
        {
            // Removal is staged like the puts, so Contains keeps reporting the key until Commit
            // runs.
            _editor.Remove(key);
        }

        /// <summary>
        /// On Commit the clear comes first, before any put made in the same batch.
        /// </summary>
        public void Clear()
        {
            _editor.Clear();
        }

        public bool Commit()
        {
            // Writes all staged changes synchronously and returns false if Android could not store
            // them.
            return _editor.Commit();
        }
    }
}
