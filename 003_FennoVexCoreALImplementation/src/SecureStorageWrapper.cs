/*
 * Stores typed values in secure storage as strings: strings are written as they are and anything
 * else as JSON through Newtonsoft.Json, and reads reverse this. A stored entry that cannot be
 * decoded is reported, deleted and read again. Get then falls back to default(T) when storage
 * gives null.
 */
using System;
using FennoVex.Core.AL.Abstraction;
using FennoVex.Core.AL.Abstraction.ReportService;
using MvvmCross.Platform.Platform;
using Newtonsoft.Json;

namespace FennoVex.Core.AL.Implementation
{
    public class SecureStorageWrapper : ISecureStorageWrapper
    {
        private ISecureStorageService _secureStorageService;
        private readonly IMvxJsonConverter _jsonConverter;
        private IErrorTracker _reportService;

        public SecureStorageWrapper(IMvxJsonConverter mvxJsonConverter, ISecureStorageService secureStorageService, IErrorTracker reportService)
        {
            _jsonConverter = mvxJsonConverter ?? throw new ArgumentNullException(nameof(mvxJsonConverter));
            _secureStorageService = secureStorageService ?? throw new ArgumentNullException(nameof(secureStorageService));
            _reportService = reportService ?? throw new ArgumentNullException(nameof(reportService));
        }

        public T Get<T>(string key)
        {
            string value;
            try
            {
                value = _secureStorageService.Get(key);
            } 
            catch(SecureStorageDecodeException e)
            {
                _reportService.RegisterException(e);
                _secureStorageService.Remove(key);
                value = _secureStorageService.Get(key);
            }


            // A null read maps to default(T), so a missing int key gives 0 and a missing class
            // gives null.
            if (value == null)
            {
                return default(T);
            }

            Type type = typeof(T);

            // Strings are kept raw: Set<string>("k", "abc") stores abc without JSON quotes, so
            // reading it back must skip deserialization.
            if (type == typeof(string))
            {
                return (T)Convert.ChangeType(value, type);
            }
            else
            {
                // Other types come from JSON; a stored 5 read as int yields the number 5.
                return JsonConvert.DeserializeObject<T>(value);
            }
        }

        public void Remove(string key)
        {
            _secureStorageService.Remove(key);
        }

        public void Set<T>(string key, T value)
        {
            if (typeof(T) == typeof(string))
            {
                _secureStorageService.Set(key, value.ToString());
            }
            else
            {
                _secureStorageService.Set(key, JsonConvert.SerializeObject(value));
            }
        }
    }
}
