/*
 * Supplies Android-specific answers for the shared system service: a persistent device id kept in
 * secure storage, the system locale and country code, and dispatch of actions to the main thread.
 * It also offers an MD5 hex digest helper.
 */
using System;
using System.Security.Cryptography;
using System.Text;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Provider;
using Android.Telephony;

using FennoVex.ApiShared;

using FennoVex.Core.AL.Abstraction;
using FennoVex.Core.AL.Abstraction.ReportService;
using FennoVex.Core.AL.Implementation;

namespace FennoVex.Droid
{
    /// <summary>
    /// System service implementation.
    /// </summary>
    public class SystemService : BaseSystemService
    {
        private readonly IErrorTracker _reportService;
        private readonly ISecureStorageService _secureStorage;

        /// <inheritdoc />
        public override ClientPlatform Platform => ClientPlatform.Android;

        /// <summary>
        /// Initializes a new instance of the <see cref="SystemService"/> class.
        /// </summary>
        /// <param name="reportService">Report service.</param>
        /// <param name="secureStorage">Secure storage.</param>
        public SystemService(IErrorTracker reportService, ISecureStorageService secureStorage)
        {
            _reportService = reportService;
            _secureStorage = secureStorage;
        }

        /// <inheritdoc />
        public override string GetDeviceId()
        {
            // The id is created once and then stored, so later calls return the stored value. A
            // missing or blank value is replaced by a fresh GUID in the 36-character hyphenated
            // form.
            var key = Constants.DeviceGuidSharedPreferencesKey;
            var exist = _secureStorage.TryGet(key, out var value);

            if (exist && !string.IsNullOrWhiteSpace(value))
            {
                return value;
            }

            var guid = Guid.NewGuid();
            var guidString = guid.ToString();

            _secureStorage.Set(key, guidString);

            return guidString;
        }

        public string CalculateMD5Hash(string input)
        {
            // step 1, calculate MD5 hash from input
            var md5 = MD5.Create();
            // ASCII encoding turns any character outside ASCII into '?' before hashing.
            byte[] inputBytes = System.Text.Encoding.ASCII.GetBytes(input);
            byte[] hash = md5.ComputeHash(inputBytes);

            // step 2, convert byte array to hex string
            var sb = new StringBuilder();
            for (int i = 0; i < hash.Length; i++)
            {
                // X2 writes each byte as two uppercase hex digits, so 10 becomes "0A" and the
                // 16-byte digest yields 32 characters.
                sb.Append(hash[i].ToString("X2"));
            }
            return sb.ToString();
        }


        /// <inheritdoc />
        public override string GetLocale()
        {
            // Locale.ToString joins language and country with an underscore, as in "en_US";
            // GetCountryCode returns only the country part, which may be empty.
            return Android.Content.Res.Resources.System.Configuration.Locale.ToString();
        }

        /// <inheritdoc />
        public override string GetCountryCode()
        {
            return Android.Content.Res.Resources.System.Configuration.Locale.Country;
        }

        /// <inheritdoc />
        public override void InvokeInUIThread(Action action)
        {
            // On the main thread the action runs at once and synchronously. From any other thread
            // it is posted to the main looper and runs later, so the caller does not wait for it.
            if (Looper.MyLooper() == Looper.MainLooper)
            {
                action();
                return;
            }

            new Handler(Looper.MainLooper).Post(action);
        }
    }
}
