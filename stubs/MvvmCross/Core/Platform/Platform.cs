// Stands in for MvvmCross 5's platform services (MvvmCross.Platform.Platform): trace, text
// serializers, resource loading, bootstrap actions.
using System;
using System.Globalization;

namespace MvvmCross.Platform.Platform
{
    /// <summary>Trace severity.</summary>
    public enum MvxTraceLevel
    {
        /// <summary>Diagnostic output.</summary>
        Diagnostic,

        /// <summary>A warning.</summary>
        Warning,

        /// <summary>An error.</summary>
        Error
    }

    /// <summary>A trace sink, as a platform setup provides one.</summary>
    public interface IMvxTrace
    {
        /// <summary>Traces a lazily built message.</summary>
        void Trace(MvxTraceLevel level, string tag, Func<string> message);

        /// <summary>Traces a message.</summary>
        void Trace(MvxTraceLevel level, string tag, string message);

        /// <summary>Traces a formatted message.</summary>
        void Trace(MvxTraceLevel level, string tag, string message, params object[] args);
    }

    /// <summary>
    /// Writes trace lines to <see cref="System.Diagnostics.Trace"/> under the category
    /// "mvx:Level"; a host sees them by adding a trace listener.
    /// </summary>
    public static class MvxTrace
    {
        /// <summary>Writes a diagnostic line.</summary>
        public static void Trace(string format, params object[] args)
        {
            Write(MvxTraceLevel.Diagnostic, format, args);
        }

        /// <summary>Writes a warning line.</summary>
        public static void Warning(string format, params object[] args)
        {
            Write(MvxTraceLevel.Warning, format, args);
        }

        private static void Write(MvxTraceLevel level, string format, object[] args)
        {
            var text = format;
            if (args != null && args.Length > 0)
            {
                try
                {
                    text = string.Format(CultureInfo.InvariantCulture, format, args);
                }
                catch (FormatException)
                {
                    text = format + " [" + string.Join(", ", args) + "]";
                }
            }

            System.Diagnostics.Trace.WriteLine(text, "mvx:" + level);
        }
    }

    /// <summary>Turns objects into text and back.</summary>
    public interface IMvxTextSerializer
    {
        /// <summary>Reads a <typeparamref name="T"/> from text.</summary>
        T DeserializeObject<T>(string inputText);

        /// <summary>Reads an object of <paramref name="type"/> from text.</summary>
        object DeserializeObject(Type type, string inputText);

        /// <summary>Writes an object as text.</summary>
        string SerializeObject(object toSerialise);
    }

    /// <summary>The JSON serializer (MvvmCross.Plugins.Json.MvxJsonConverter implements it).</summary>
    public interface IMvxJsonConverter : IMvxTextSerializer
    {
    }

    /// <summary>Reads text resources that ship with the app.</summary>
    public interface IMvxResourceLoader
    {
        /// <summary>The resource's text; throws MvxException when the resource does not exist.</summary>
        string GetTextResource(string resourcePath);
    }

    /// <summary>An action a platform setup runs at start, such as a plugin bootstrap.</summary>
    public interface IMvxBootstrapAction
    {
        /// <summary>Runs the action.</summary>
        void Run();
    }
}
