// Stands in for MvvmCross 5's JsonLocalization plugin (MvvmCross.Plugins.JsonLocalization).
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using MvvmCross.Localization;
using MvvmCross.Platform;
using MvvmCross.Platform.Exceptions;
using MvvmCross.Platform.Platform;
using MvvmCross.Platform.Plugins;
using Newtonsoft.Json;

namespace MvvmCross.Plugins.JsonLocalization
{
    /// <summary>Loads JSON text files into a text provider.</summary>
    public interface IMvxTextProviderBuilder
    {
        /// <summary>The provider the texts are loaded into.</summary>
        IMvxTextProvider TextProvider { get; }

        /// <summary>Loads every resource file for the language folder.</summary>
        void LoadResources(string whichLocalizationFolder);
    }

    /// <summary>
    /// Loads, for each <see cref="ResourceFiles"/> entry (type key → file name), the flat JSON
    /// object <c>{root}/{folder}/{file}.json</c> through the registered
    /// <see cref="IMvxResourceLoader"/>, falling back to <c>{root}/{file}.json</c>; a file found
    /// in neither place is skipped. Its texts are keyed by the general namespace and the type key.
    /// </summary>
    public abstract class MvxTextProviderBuilder : IMvxTextProviderBuilder
    {
        private readonly string _generalNamespaceKey;
        private readonly string _rootFolderForResources;
        private readonly MvxJsonDictionaryTextProvider _textProvider = new MvxJsonDictionaryTextProvider();

        /// <summary>A builder for texts under <paramref name="rootFolderForResources"/>.</summary>
        protected MvxTextProviderBuilder(string generalNamespaceKey, string rootFolderForResources)
        {
            _generalNamespaceKey = generalNamespaceKey;
            _rootFolderForResources = rootFolderForResources;
        }

        /// <inheritdoc />
        public IMvxTextProvider TextProvider => _textProvider;

        /// <summary>Type key → file name (without folder and extension).</summary>
        protected abstract IDictionary<string, string> ResourceFiles { get; }

        /// <inheritdoc />
        public void LoadResources(string whichLocalizationFolder)
        {
            var loader = Mvx.Resolve<IMvxResourceLoader>();
            foreach (var file in ResourceFiles)
            {
                var path = GetResourceFilePath(whichLocalizationFolder, file.Value);
                var rootPath = GetResourceFilePath(null, file.Value);
                var json = ReadText(loader, path) ?? (path == rootPath ? null : ReadText(loader, rootPath));
                if (json == null)
                {
                    MvxTrace.Trace("Text file {0} not found", rootPath);
                    continue;
                }

                try
                {
                    _textProvider.Add(_generalNamespaceKey, file.Key, JsonConvert.DeserializeObject<Dictionary<string, string>>(json));
                }
                catch (JsonException exception)
                {
                    throw new MvxException(exception, "Text file {0} is not a flat JSON object of texts", file.Value);
                }
            }
        }

        private string GetResourceFilePath(string whichLocalizationFolder, string whichFile)
        {
            return string.IsNullOrEmpty(whichLocalizationFolder)
                ? _rootFolderForResources + "/" + whichFile + ".json"
                : _rootFolderForResources + "/" + whichLocalizationFolder + "/" + whichFile + ".json";
        }

        private static string ReadText(IMvxResourceLoader loader, string path)
        {
            try
            {
                var text = loader.GetTextResource(path);
                return string.IsNullOrEmpty(text) ? null : text;
            }
            catch (MvxException)
            {
                return null;
            }
        }
    }

    /// <summary>Texts keyed "namespace|type|name"; a missing text gives its name.</summary>
    internal sealed class MvxJsonDictionaryTextProvider : IMvxTextProvider
    {
        private readonly ConcurrentDictionary<string, string> _entries = new ConcurrentDictionary<string, string>();

        public void Add(string namespaceKey, string typeKey, IDictionary<string, string> texts)
        {
            foreach (var text in texts ?? new Dictionary<string, string>())
            {
                _entries[Key(namespaceKey, typeKey, text.Key)] = text.Value;
            }
        }

        public string GetText(string namespaceKey, string typeKey, string name)
        {
            if (_entries.TryGetValue(Key(namespaceKey, typeKey, name), out var text))
            {
                return text;
            }

            MvxTrace.Trace("Text not found: {0}", Key(namespaceKey, typeKey, name));
            return name;
        }

        public string GetText(string namespaceKey, string typeKey, string name, params object[] formatArgs)
        {
            return string.Format(GetText(namespaceKey, typeKey, name), formatArgs);
        }

        private static string Key(string namespaceKey, string typeKey, string name)
        {
            return namespaceKey + "|" + typeKey + "|" + name;
        }
    }

    /// <summary>The JsonLocalization plugin; the app registers its own text provider builder, so loading registers nothing.</summary>
    public class PluginLoader : IMvxPluginLoader
    {
        /// <inheritdoc />
        public void EnsureLoaded()
        {
        }
    }
}
