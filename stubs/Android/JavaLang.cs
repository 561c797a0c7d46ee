// Stands in for Mono.Android's Java runtime binding: Java.Lang, Java.IO, Java.Net, Java.Math,
// Java.Text, Java.Interop, Org.Xml.Sax and Android.Runtime (only the members 011 calls).
using System;

namespace Android.Runtime
{
    public interface IJavaObject : IDisposable
    {
        IntPtr Handle { get; }
    }

    public enum JniHandleOwnership
    {
        DoNotTransfer = 0,
        TransferLocalRef = 1,
        TransferGlobalRef = 2,
    }

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Interface | AttributeTargets.Method | AttributeTargets.Property | AttributeTargets.Constructor | AttributeTargets.Field)]
    public sealed class RegisterAttribute : Attribute
    {
        public RegisterAttribute(string name) { }
    }

    [AttributeUsage(AttributeTargets.Parameter | AttributeTargets.ReturnValue)]
    public sealed class GeneratedEnumAttribute : Attribute { }

    public static class ResourceIdManager
    {
        public static void UpdateIdValues() { }
    }

    public static class Extensions
    {
        /// <summary>
        /// A plain as cast, which gives null when the object is not already of that .NET type,
        /// whereas Mono.Android can wrap the same Java object in the requested type.
        /// </summary>
        public static TResult JavaCast<TResult>(this IJavaObject instance)
            where TResult : class, IJavaObject
            => instance as TResult;
    }
}

namespace Java.Lang
{
    public class Object : Android.Runtime.IJavaObject
    {
        /// <summary>
        /// Always IntPtr.Zero, since no Java peer object exists behind this stub.
        /// </summary>
        public IntPtr Handle => IntPtr.Zero;
        public void Dispose() { }
        public static explicit operator float(Object value) => default;
        public static implicit operator Object(Object[] value) => default;
    }

    public class Throwable : System.Exception
    {
        public Throwable() { }
        public Throwable(string message) : base(message) { }
    }

    public class Exception : Throwable
    {
        public Exception() { }
        public Exception(string message) : base(message) { }
    }

    public class RuntimeException : Exception
    {
        public RuntimeException() { }
        public RuntimeException(string message) : base(message) { }
    }

    public class IllegalStateException : RuntimeException
    {
        public IllegalStateException() { }
        public IllegalStateException(string message) : base(message) { }
    }

    public class IllegalArgumentException : RuntimeException
    {
        public IllegalArgumentException() { }
        public IllegalArgumentException(string message) : base(message) { }
    }

    public interface ICharSequence : Android.Runtime.IJavaObject
    {
        int Length();
    }

    public sealed class Class : Object
    {
        public static Class FromType(Type type) => default;
    }

    public static class Math
    {
        /// <summary>
        /// Always 0 here, unlike Java, which rounds the value to the nearest int.
        /// </summary>
        public static int Round(float value) => default;
    }
}

namespace Java.IO
{
    public class IOException : Java.Lang.Exception { }
}

namespace Java.Net
{
    public class SocketException : Java.IO.IOException { }
}

namespace Java.Math
{
    public class BigInteger : Java.Lang.Object
    {
        public static BigInteger One => default;
    }
}

namespace Java.Text
{
    public class NumberFormat : Java.Lang.Object
    {
        public static NumberFormat GetInstance(Java.Util.Locale locale) => default;
    }

    public class DecimalFormat : NumberFormat
    {
        public DecimalFormatSymbols DecimalFormatSymbols { get; set; }
    }

    public class DecimalFormatSymbols : Java.Lang.Object
    {
        public char DecimalSeparator { get; set; }
    }
}

namespace Java.Interop
{
    /// <summary>011 imports the namespace only.</summary>
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class ExportAttribute : Attribute { }
}

namespace Org.Xml.Sax
{
    public interface IXMLReader : Android.Runtime.IJavaObject { }
}
