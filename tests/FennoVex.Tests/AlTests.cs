/*
 * Unit tests for the app-layer helpers: URL building from the registered build configuration,
 * wallet QR parsing under a fixed UI culture, JWT user data parsing, and the secure storage
 * wrapper's JSON round trip and its recovery from an entry that cannot be decoded. The small
 * in-memory classes at the end supply the configuration, storage and error tracker these helpers
 * need.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Threading.Tasks;
using FennoVex.Core.AL.Abstraction;
using FennoVex.Core.AL.Abstraction.Dto;
using FennoVex.Core.AL.Abstraction.ReportService;
using FennoVex.Core.AL.Implementation;
using FennoVex.Core.AL.Implementation.BuildConfiguration;
using FennoVex.Core.AL.Implementation.TokenParser;
using MvvmCross.Platform;
using MvvmCross.Platform.IoC;
using MvvmCross.Plugins.Json;
using Xunit;

namespace FennoVex.Tests
{
    /// <summary>
    /// Belongs to the App collection because a test registers into the static Mvx container, which
    /// Utils.MakeUrl is then expected to read.
    /// </summary>
    [Collection("App")]
    public class AlTests
    {
        public AlTests()
        {
            // xUnit builds a new instance for every test, so each test starts from a freshly
            // initialized container.
            MvxSimpleIoCContainer.Initialize();
        }

        [Fact]
        public void MakeUrl_joins_the_parts_onto_the_registered_root_url()
        {
            Mvx.RegisterSingleton<IBuildConfiguration>(new TestBuildConfiguration("http://127.0.0.1:8081/"));

            Assert.Equal("http://127.0.0.1:8081/v1/account/balance", Utils.MakeUrl("/v1/account/", "balance"));
        }

        [Fact]
        public void CurrencyQrCodeParser_strips_the_scheme_and_writes_the_amount_with_the_ui_culture_separator()
        {
            var previous = CultureInfo.CurrentUICulture;
            // fi-FI uses a comma as its decimal separator, so amount 0.5 must come out as "0,5";
            // the previous culture is restored in finally so later tests are unaffected.
            CultureInfo.CurrentUICulture = new CultureInfo("fi-FI");
            try
            {
                var parser = new CurrencyQrCodeParser();

                var withAmount = parser.Parse("bitcoin:1BoatSLRHtKNngkdXEeobR76b53LETtpyT?amount=0.5");
                Assert.Equal("1BoatSLRHtKNngkdXEeobR76b53LETtpyT", withAmount.WalletAddress);
                Assert.Equal("0,5", withAmount.Amount);

                // An address with no scheme and no query is returned as it is, with no amount.
                var plain = parser.Parse("1BvBMSEYstWetqTFn5Au4m4GFg7xJaRUBx");
                Assert.Equal("1BvBMSEYstWetqTFn5Au4m4GFg7xJaRUBx", plain.WalletAddress);
                Assert.True(string.IsNullOrEmpty(plain.Amount));
            }
            finally
            {
                CultureInfo.CurrentUICulture = previous;
            }
        }

        [Fact]
        public async Task JWTParser_reads_the_user_data_of_a_three_part_token_and_rejects_a_malformed_one()
        {
            var parser = new JWTParser(new MvxJsonConverter());
            // Encodes a JSON object as a JWT segment in base64url: '+' and '/' become '-' and '_',
            // and '=' padding is removed.
            string Part(string json) => Convert.ToBase64String(Encoding.UTF8.GetBytes(json)).TrimEnd('=').Replace('+', '-').Replace('/', '_');

            // Header, payload and signature are joined with dots; the PhoneNumber in the payload
            // should appear in UserData.
            await parser.ParseAsync(Part("{\"alg\":\"HS256\",\"typ\":\"JWT\"}") + "." + Part("{\"PhoneNumber\":\"+358401234567\"}") + ".c2ln");

            Assert.Equal("+358401234567", parser.UserData.PhoneNumber);
            // "not.a.token" has three dot-separated parts, but they are not encoded JSON; any
            // exception type is accepted.
            await Assert.ThrowsAnyAsync<Exception>(() => parser.ParseAsync("not.a.token"));
        }

        [Fact]
        public void SecureStorageWrapper_round_trips_values_and_drops_one_that_cannot_be_decoded()
        {
            var storage = new MemorySecureStorage();
            var tracker = new RecordingErrorTracker();
            var wrapper = new SecureStorageWrapper(new MvxJsonConverter(), storage, tracker);
            // A UTC date with seconds checks that the DateTime survives the JSON round trip along
            // with the decimal and the string.
            var fee = new FeeDto { Fee = 0.0002m, Signature = "sig", ExpiresOn = new DateTime(2030, 1, 2, 3, 4, 5, DateTimeKind.Utc) };

            wrapper.Set("pin", "1234");
            wrapper.Set("fee", fee);
            Assert.Equal("1234", wrapper.Get<string>("pin"));
            var readFee = wrapper.Get<FeeDto>("fee");
            Assert.Equal((fee.Fee, fee.Signature, fee.ExpiresOn), (readFee.Fee, readFee.Signature, readFee.ExpiresOn));

            // After corruption the storage throws SecureStorageDecodeException on Get. The wrapper
            // then returns null, reports that one exception to the tracker and removes the bad
            // key, while "pin" stays readable.
            storage.Corrupt("fee");
            Assert.Null(wrapper.Get<FeeDto>("fee"));
            Assert.IsType<SecureStorageDecodeException>(Assert.Single(tracker.Exceptions));
            Assert.False(storage.TryGet("fee", out _));
            Assert.Equal("1234", wrapper.Get<string>("pin"));
        }
    }

    /// <summary>A build configuration whose root URL the test chooses.</summary>
    internal class TestBuildConfiguration : BaseBuildConfiguration
    {
        private readonly string _rootUrl;

        public TestBuildConfiguration(string rootUrl)
        {
            _rootUrl = rootUrl;
        }

        public override string RootUrl => _rootUrl;
        public override string TroubleshootingAppId_Android => "test";
        public override string TroubleshootingAppId_iOS => "test";
    }

    /// <summary>Secure storage kept in a dictionary; a corrupted key throws on read as the device's does.</summary>
    internal class MemorySecureStorage : ISecureStorageService
    {
        private readonly Dictionary<string, string> _values = new Dictionary<string, string>();
        private readonly HashSet<string> _corrupted = new HashSet<string>();

        public void Corrupt(string key) => _corrupted.Add(key);

        public void Set(string key, string value) => _values[key] = value;

        /// <summary>
        /// Corruption is checked before the lookup, so a corrupted key throws even though its value
        /// is still held; a missing key gives null.
        /// </summary>
        public string Get(string key)
        {
            if (_corrupted.Contains(key))
            {
                throw new SecureStorageDecodeException("cannot decode " + key);
            }
            return _values.TryGetValue(key, out var value) ? value : null;
        }

        /// <summary>
        /// TryGet ignores the corrupted set and only reports whether a value is held, which is how
        /// the test sees that the wrapper removed the key.
        /// </summary>
        public bool TryGet(string key, out string value) => _values.TryGetValue(key, out value);

        public void Remove(string key)
        {
            // Remove clears both collections, so a key set again after removal reads normally.
            _values.Remove(key);
            _corrupted.Remove(key);
        }
    }

    /// <summary>
    /// Keeps every exception the code under test reports, in order, for assertions.
    /// </summary>
    internal class RecordingErrorTracker : IErrorTracker
    {
        public List<Exception> Exceptions { get; } = new List<Exception>();

        public void RegisterException(Exception exception) => Exceptions.Add(exception);
    }
}
