// Stands in for MvvmCross 5's Json plugin (MvvmCross.Plugins.Json): hands on to Newtonsoft.Json.
using System;
using MvvmCross.Platform;
using MvvmCross.Platform.Platform;
using MvvmCross.Platform.Plugins;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace MvvmCross.Plugins.Json
{
    /// <summary>
    /// JSON through Newtonsoft.Json: enums as names, ISO dates, nulls written, property names as declared.
    /// </summary>
    public class MvxJsonConverter : IMvxJsonConverter
    {
        private static readonly JsonSerializerSettings Settings = new JsonSerializerSettings
        {
            Converters = { new StringEnumConverter() },
            DateFormatHandling = DateFormatHandling.IsoDateFormat,
            NullValueHandling = NullValueHandling.Include
        };

        /// <inheritdoc />
        public T DeserializeObject<T>(string inputText)
        {
            return JsonConvert.DeserializeObject<T>(inputText, Settings);
        }

        /// <inheritdoc />
        public object DeserializeObject(Type type, string inputText)
        {
            return JsonConvert.DeserializeObject(inputText, type, Settings);
        }

        /// <inheritdoc />
        public string SerializeObject(object toSerialise)
        {
            return JsonConvert.SerializeObject(toSerialise, Settings);
        }
    }

    /// <summary>The Json plugin: registers an <see cref="MvxJsonConverter"/> as <see cref="IMvxJsonConverter"/>.</summary>
    public class PluginLoader : IMvxPluginLoader
    {
        /// <inheritdoc />
        public void EnsureLoaded()
        {
            Mvx.RegisterSingleton<IMvxJsonConverter>(new MvxJsonConverter());
        }
    }
}
