// Stands in for Mono.Android's crypto bindings: Java.Security(.Cert, .Spec), Javax.Crypto(.Spec),
// Javax.Net.Ssl, Javax.Security.Auth.X500 and Android.Security, as AndroidKeyStoreSecureStorage
// and the HTTP client creators call them. Plain: nothing is encrypted or stored.
using System.IO;

namespace Java.Security
{
    public interface IKey : Android.Runtime.IJavaObject { }
    public interface IPrivateKey : IKey { }
    public interface IPublicKey : IKey { }
    public class KeyPair : Java.Lang.Object { }

    public class KeyPairGenerator : Java.Lang.Object
    {
        public static KeyPairGenerator GetInstance(string algorithm, string provider) => default;
        public void Initialize(Java.Security.Spec.IAlgorithmParameterSpec @params) { }
        public KeyPair GenerateKeyPair() => default;
    }

    public class KeyStore : Java.Lang.Object
    {
        public interface IEntry : Android.Runtime.IJavaObject { }
        public interface IProtectionParameter : Android.Runtime.IJavaObject { }

        public sealed class PrivateKeyEntry : Java.Lang.Object, IEntry
        {
            public Java.Security.Cert.Certificate Certificate => default;
            public IPrivateKey PrivateKey => default;
        }

        /// <summary>
        /// Gives null in this stub, unlike Java, where KeyStore.getInstance returns a key store or
        /// throws KeyStoreException for an unknown type.
        /// </summary>
        public static KeyStore GetInstance(string type) => default;
        public void Load(Stream stream, char[] password) { }
        public IEntry GetEntry(string alias, IProtectionParameter protParam) => default;
        public void DeleteEntry(string alias) { }
        public bool ContainsAlias(string alias) => default;
    }

    public class SecureRandom : Java.Lang.Object
    {
        public SecureRandom() { }

        /// <summary>
        /// Leaves the array unchanged in this stub, unlike Java's SecureRandom.nextBytes, which
        /// fills it with random bytes.
        /// </summary>
        public void NextBytes(byte[] bytes) { }
    }
}

namespace Java.Security.Cert
{
    public abstract class Certificate : Java.Lang.Object
    {
        public Java.Security.IPublicKey PublicKey => default;
    }

    public class CertificateException : Java.Lang.Exception { }
}

namespace Java.Security.Spec
{
    public interface IAlgorithmParameterSpec : Android.Runtime.IJavaObject { }
}

namespace Javax.Crypto
{
    public enum CipherMode
    {
        EncryptMode = 1,
        DecryptMode = 2,
    }

    public interface ISecretKey : Java.Security.IKey { }

    public class Cipher : Java.Lang.Object
    {
        public static Cipher GetInstance(string transformation) => default;
        public static Cipher GetInstance(string transformation, string provider) => default;
        public void Init(CipherMode opmode, Java.Security.IKey key) { }
        public void Init(CipherMode opmode, Java.Security.IKey key, Java.Security.Spec.IAlgorithmParameterSpec @params) { }
        /// <summary>
        /// Returns null in this stub, unlike Java's Cipher.doFinal, which returns the encrypted or
        /// decrypted bytes.
        /// </summary>
        public byte[] DoFinal(byte[] input) => default;
    }

    public class CipherInputStream : Java.Lang.Object
    {
        public CipherInputStream(Stream @is, Cipher c) { }

        public int Read() => default;
    }

    public class CipherOutputStream : Java.Lang.Object
    {
        public CipherOutputStream(Stream os, Cipher c) { }

        public void Write(byte[] buffer) { }
        public void Close() { }
    }

    public class KeyGenerator : Java.Lang.Object
    {
        public static KeyGenerator GetInstance(string algorithm) => default;
        public void Init(int keysize) { }
        public ISecretKey GenerateKey() => default;
    }
}

namespace Javax.Crypto.Spec
{
    public class IvParameterSpec : Java.Lang.Object, Java.Security.Spec.IAlgorithmParameterSpec
    {
        public IvParameterSpec(byte[] iv) { }
    }

    public class SecretKeySpec : Java.Lang.Object, Javax.Crypto.ISecretKey
    {
        public SecretKeySpec(byte[] key, string algorithm) { }

        public byte[] GetEncoded() => default;
    }
}

namespace Javax.Net.Ssl
{
    public class SSLPeerUnverifiedException : Java.IO.IOException { }
}

namespace Javax.Security.Auth.X500
{
    public sealed class X500Principal : Java.Lang.Object
    {
        public X500Principal(string name) { }
    }
}

namespace Android.Security
{
    public sealed class KeyPairGeneratorSpec : Java.Lang.Object, Java.Security.Spec.IAlgorithmParameterSpec
    {
        public sealed class Builder : Java.Lang.Object
        {
            public Builder(Android.Content.Context context) { }

            public Builder SetAlias(string alias) => this;
            public Builder SetSubject(Javax.Security.Auth.X500.X500Principal subject) => this;
            public Builder SetSerialNumber(Java.Math.BigInteger serialNumber) => this;
            public Builder SetStartDate(Java.Util.Date startDate) => this;
            public Builder SetEndDate(Java.Util.Date endDate) => this;
            public KeyPairGeneratorSpec Build() => default;
        }
    }
}
