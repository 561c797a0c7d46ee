/*
 * Keeps string values in app preferences encrypted with AES-256 in CBC mode with PKCS5 padding,
 * each with its own random 16-byte IV saved beside it under key + "_iv". The AES key is held as
 * Base64 text in the same preferences under "aes_key", and is itself encrypted with an RSA key
 * pair that lives in the Android key store under the app alias. The constructor loads the key
 * store and then runs RetrieveRSAKey. That step either decrypts the stored AES key or, when the
 * RSA entry is absent or unreadable, clears the preferences and creates a new key pair and AES
 * key. Set and Get rely on _aesKey having been filled this way, and their failures surface as
 * storage-specific exceptions.
 */
using System;
using System.Collections.Generic;
using System.IO.IsolatedStorage;
using System.Text;

using Android.Content;
using Android.OS;
using Android.Security;
using Android.Util;

using FennoVex.Core.AL.Abstraction;
using FennoVex.Core.AL.Abstraction.ReportService;

using Java.IO;
using Java.Math;
using Java.Security;
using Java.Security.Spec;
using Java.Util;

using Javax.Crypto;
using Javax.Crypto.Spec;

using Base64 = Android.Util.Base64;
using Convert = System.Convert;
using IOException = System.IO.IOException;
using Object = Java.Lang.Object;

namespace FennoVex.Droid
{
    public class AndroidKeyStoreSecureStorage : ISecureStorageService
    {
        /// <summary>
        /// Shared by every instance and passed to KeyStore.Load as the store password, so it has to
        /// be set before an instance is constructed to affect that load.
        /// </summary>
        public static char[] StoragePassword;
        /// <summary>
        /// Text view of StoragePassword; the setter throws on a null value because it calls
        /// ToCharArray on it.
        /// </summary>
        public static string StoragePasswordString
        {
            get
            {
                string passwordString = new string(StoragePassword);
                return passwordString;
            }
            set { StoragePassword = value.ToCharArray(); }
        }

        /// <summary>
        /// Name of the isolated storage file whose contents are handed to KeyStore.Load in the
        /// constructor.
        /// </summary>
        public static string StorageFile = "Util.SecureStorage";
        /// <summary>
        /// Alias of the RSA key pair entry; RetrieveRSAKey creates it when absent and the RSA
        /// helpers read it back.
        /// </summary>
        private readonly string _appKeyAlias = "FennoVex";
        /// <summary>
        /// Preference key holding the RSA-encrypted AES key; Set writes into the same preferences,
        /// so a caller key equal to this would overwrite it.
        /// </summary>
        private static readonly string AES_STORAGE_KEY = "aes_key";
        private readonly KeyStore _keyStore;


        private Context _context;
        private IErrorTracker _reportService;
        private AppPreferences _preferences;
        /// <summary>
        /// Base64 of the raw 256-bit AES key, decoded again on every EncodeAES and DecodeAES call.
        /// </summary>
        private string _aesKey;

        public AndroidKeyStoreSecureStorage(Android.Content.Context context, IErrorTracker reportService)
        {
            try
            {
                _context = context;
                _reportService = reportService ?? throw new ArgumentNullException(nameof(reportService));

                _keyStore = KeyStore.GetInstance("AndroidKeyStore");

                // OpenOrCreate with read access means a missing file is created empty rather than
                // failing the open.
                using (var file = new IsolatedStorageFileStream(StorageFile, System.IO.FileMode.OpenOrCreate, System.IO.FileAccess.Read))
                {
                    _keyStore.Load(file, StoragePassword);
                }
            }
            catch (Exception ex)
            {
                // Any failure in this first phase falls back to loading the key store with no
                // stream and no password, and construction carries on.
                _reportService.RegisterException(ex);
                _keyStore.Load(null, null);
            }

            // This second phase is fatal: without an AES key nothing can be stored or read, so the
            // exception is reported and rethrown.
            try
            {
                _preferences = new AppPreferences(_context);

                RetrieveRSAKey();
            }
            catch (Exception ex)
            {
                _reportService.RegisterException(ex);
                throw ex;
            }
        }

        /// <summary>
        /// A new random IV on every call means storing the same value twice yields different
        /// ciphertext.
        /// </summary>
        public void Set(string key, string value)
        {
            // 16 bytes matches the AES block size that a CBC IV must have.
            byte[] iv = new byte[16];
            var random = new SecureRandom();
            random.NextBytes(iv);
            string encodedValue;

            try
            {
                encodedValue = EncodeAES(value, _aesKey, iv);
            }
            catch (Exception ex)
            {
                _reportService.RegisterException(ex);
                throw new SecureStorageEncodeException();
            }

            try
            {
                // Ciphertext goes under key and its IV under key + "_iv", and both are committed
                // together. For example, Set("pin", "1234") pads 4 bytes to one 16-byte block, so
                // each of the two entries is a 24-character Base64 string.
                _preferences.PutString(key, encodedValue);

                var ivString = Convert.ToBase64String(iv);
                _preferences.PutString(key + "_iv", ivString);
                _preferences.Commit();
            }
            catch (Exception ex)
            {
                _reportService.RegisterException(ex);
                throw new SecureStorageException();
            }
        }

        /// <summary>
        /// Returns null only when nothing is stored under key. Read failures become
        /// SecureStorageException, including a missing IV entry whose null string FromBase64String
        /// rejects. Decryption failures become SecureStorageDecodeException. Neither path reports
        /// to the error tracker.
        /// </summary>
        public string Get(string key)
        {
            string stored_value;
            byte[] iv;
            try
            {
                stored_value = _preferences.GetString(key, null);
                if (stored_value == null)
                {
                    return null;
                }

                var ivstring = _preferences.GetString(key + "_iv", null);
                iv = Convert.FromBase64String(ivstring);
            }
            catch (Exception ex)
            {
                throw new SecureStorageException(string.Empty, ex);
            }

            try
            {
                string value = DecodeAES(stored_value, _aesKey, iv);
                return value;
            }
            catch (Exception ex)
            {
                throw new SecureStorageDecodeException(string.Empty, ex);
            }
        }

        /// <summary>
        /// Returns true with a null value when the key is absent, and false only for
        /// SecureStorageException or its subtypes; any other exception from Get propagates.
        /// </summary>
        public bool TryGet(string key, out string value)
        {
            value = null;

            try
            {
                value = Get(key);
            }
            catch (SecureStorageException)
            {
                return false;
            }

            return true;
        }

        public void Remove(string key)
        {
            try
            {
                _preferences.Remove(key);
                _preferences.Commit();
            }
            catch (Exception ex)
            {
                _reportService.RegisterException(ex);
                throw new SecureStorageException();
            }
        }

        /// <summary>
        /// The UTF-8 bytes are encrypted with the Base64-decoded key. PKCS5 padding always adds 1
        /// to 16 bytes, so a 20-byte value gives 32 bytes of ciphertext before Base64.
        /// </summary>
        private string EncodeAES(string value, string key, byte[] iv)
        {
            byte[] bytesToEncode = Encoding.UTF8.GetBytes(value);
            byte[] decodedKey = Convert.FromBase64String(key);
            var secretKeySpec = new SecretKeySpec(decodedKey, "AES");
            var cipher = Cipher.GetInstance("AES/CBC/PKCS5Padding");

            cipher.Init(CipherMode.EncryptMode, secretKeySpec, new IvParameterSpec(iv));
            byte[] encrypted = cipher.DoFinal(bytesToEncode);

            return Convert.ToBase64String(encrypted);
        }

        /// <summary>
        /// Exact inverse of EncodeAES; with a wrong key or IV the padding check in DoFinal usually
        /// throws, which Get turns into SecureStorageDecodeException.
        /// </summary>
        private string DecodeAES(string value, string key, byte[] iv)
        {
            byte[] bytesToDecode = Convert.FromBase64String(value);
            byte[] decodedKey = Convert.FromBase64String(key);
            var secretKeySpec = new SecretKeySpec(decodedKey, "AES");
            var cipher = Cipher.GetInstance("AES/CBC/PKCS5Padding");

            cipher.Init(CipherMode.DecryptMode, secretKeySpec, new IvParameterSpec(iv));
            byte[] decrypted = cipher.DoFinal(bytesToDecode);

            return Encoding.UTF8.GetString(decrypted);
        }

        /// <summary>
        /// The private key must belong to the pair whose public key encrypted the stored value in
        /// GenerateNewAesKey.
        /// </summary>
        private void RetrieveCurrentAESKey(IKey privateKey)
        {
            var encryptedKeyB64 = _preferences.GetString(AES_STORAGE_KEY, null);
            _aesKey = DecodeStringRSA(encryptedKeyB64, privateKey);
        }

        /// <summary>
        /// The RSA payload is the 44-character Base64 text of the 32 key bytes, not the raw bytes,
        /// so DecodeStringRSA returns a string that goes straight into _aesKey.
        /// </summary>
        private void GenerateNewAesKey()
        {
            var generator = KeyGenerator.GetInstance("AES");
            generator.Init(256);
            var secretKey = (SecretKeySpec)generator.GenerateKey();
            var encodedKeyBytes = secretKey.GetEncoded();
            _aesKey = Convert.ToBase64String(encodedKeyBytes);
            var rsaEncryptedKey = EncodeStringRSA(_aesKey);
            _preferences.PutString(AES_STORAGE_KEY, rsaEncryptedKey);
        }

        private string EncodeStringRSA(string value)
        {
            // Only the public key from the entry's certificate is needed to encrypt; the private
            // key stays inside the key store.
            var privateKeyEntry = (KeyStore.PrivateKeyEntry)_keyStore.GetEntry(_appKeyAlias, null);
            IPublicKey publicKey = privateKeyEntry.Certificate.PublicKey;

            var cipher = this.GetRSACipher();
            cipher.Init(CipherMode.EncryptMode, publicKey);
            
            var outputStream = new System.IO.MemoryStream();
            var cipherOutputStream = new CipherOutputStream(outputStream, cipher);
            cipherOutputStream.Write(Encoding.UTF8.GetBytes(value));
            // Closing the CipherOutputStream runs the cipher's final step; the ciphertext reaches
            // outputStream only then, so ToArray has to come after Close.
            cipherOutputStream.Close();
            var bytes = outputStream.ToArray();

            // Android Base64 with default flags is used on both the encrypt and decrypt side, so
            // the two stay in step.
            var encodedInASCIIString = Base64.EncodeToString(bytes, Base64Flags.Default);
            return encodedInASCIIString;
        }

        private string DecodeStringRSA(string b64encrypted, IKey privateKey)
        {
            var cipher = this.GetRSACipher();
            cipher.Init(CipherMode.DecryptMode, privateKey);

            var cipherInputStream = new CipherInputStream(
                new System.IO.MemoryStream(Base64.Decode(b64encrypted, Base64Flags.Default)), cipher);
            var values = new List<byte>();
            int nextByte;
            // Reads the decrypted bytes one at a time until the stream reports its end with -1.
            while ((nextByte = cipherInputStream.Read()) != -1)
            {
                values.Add((byte)nextByte);
            }

            var decoded = Encoding.UTF8.GetString(values.ToArray());
            return decoded;
        }

        /// <summary>
        /// Picks the cipher provider by API level, one provider below 23 and the key-store provider
        /// otherwise, with the same RSA transformation in both; failures are reported and wrapped
        /// in a plain Exception.
        /// </summary>
        private Cipher GetRSACipher()
        {
            try
            {
                if ((int)Build.VERSION.SdkInt < 23)
                {
                    return Cipher.GetInstance("RSA/ECB/PKCS1Padding", "AndroidOpenSSL");
                }

                return Cipher.GetInstance("RSA/ECB/PKCS1Padding", "AndroidKeyStoreBCWorkaround");
            }
            catch (Exception ex)
            {
                _reportService.RegisterException(ex);
                throw new Exception("getCipher: Failed to get an instance of Cipher", ex);
            }
        }
        private void RemoveAppKey()
        {
            _keyStore.DeleteEntry(_appKeyAlias);
        }

        private IKey GetPrivateKey()
        {
            // Throws if the alias is missing and the entry is null, or if the entry is not a
            // private key entry; TryGetPrivateKey turns any such failure into false.
            var privateKeyEntry = (KeyStore.PrivateKeyEntry)_keyStore.GetEntry(_appKeyAlias, null);
            return privateKeyEntry.PrivateKey;
        }

        private bool TryGetPrivateKey(out IKey privateKey)
        {
            privateKey = null;
            try
            {
                privateKey = GetPrivateKey();
            }
            catch (Exception ex)
            {
                _reportService.RegisterException(ex);
                return false;
            }

            return true;
        }

        private void RetrieveRSAKey()
        {
            IKey privateKey = null;
            // Short-circuit order matters: TryGetPrivateKey runs only when the alias exists.
            if (!_keyStore.ContainsAlias(_appKeyAlias) || !TryGetPrivateKey(out privateKey))
            {
                // Values saved under the old AES key cannot be decrypted once the RSA key that
                // wrapped it is gone, so the preferences are cleared before new keys are made.
                _preferences.Clear();
                _preferences.Commit();

                // The self-signed certificate is valid from now for one year; Calendar.Instance
                // returns a new object on each call, so moving end does not move start.
                var start = Calendar.Instance;
                var end = Calendar.Instance;
                end.Add(CalendarField.Year, 1);
                var spec = new KeyPairGeneratorSpec.Builder(_context)
                    .SetAlias(this._appKeyAlias)
                    .SetSubject(new Javax.Security.Auth.X500.X500Principal("CN=SampleApp, O=Sample Org"))
                    .SetSerialNumber(BigInteger.One)
                    .SetStartDate(start.Time)
                    .SetEndDate(end.Time)
                    .Build();

                // The pair is generated inside the Android key store under the alias, which is
                // what lets GetPrivateKey and EncodeStringRSA find it right after.
                var gen = KeyPairGenerator.GetInstance("RSA", "AndroidKeyStore");
                gen.Initialize(spec);
                var keyPair = gen.GenerateKeyPair();
                
                privateKey = GetPrivateKey();

                GenerateNewAesKey();

                return;
            }

            // With an existing RSA key, the stored AES key is reused when present; otherwise a new
            // one is made and wrapped with that key.
            if (_preferences.Contains(AES_STORAGE_KEY))
            {
                RetrieveCurrentAESKey(privateKey);
            }
            else
            {
                GenerateNewAesKey();
            }
        }
    }
}
