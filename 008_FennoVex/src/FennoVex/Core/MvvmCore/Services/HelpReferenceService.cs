/*
 * Loads help topics from a JSON text resource that holds a flat object mapping titles to texts.
 * GetTopics takes the language string, builds a path with GetResourceFilePath and reads it with
 * LoadJsonFromResource. If that load throws MvxException, it retries with the root-folder file.
 * Each key/value pair then becomes a Topic.
 */
using FennoVex.Core.BLL.Abstraction;
using FennoVex.Core.BLL.Abstraction.Models;
using MvvmCross.Platform.Exceptions;
using MvvmCross.Platform.Platform;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace FennoVex.Core.MvvmCore.Services
{
    public class HelpReferenceService : IHelpReferenceService
    {
        IMvxJsonConverter _jsonConverter;
        ILanguageStringService _languageStringService;
        IMvxResourceLoader _resourceLoader;
        string _generalNamespace;
        string _rootFolder;

        public HelpReferenceService(ILanguageStringService languageStringService, IMvxResourceLoader resourceLoader, IMvxJsonConverter jsonConverter)
        {
            _languageStringService = languageStringService;
            _jsonConverter = jsonConverter;
            _resourceLoader = resourceLoader;
            _generalNamespace = "FennoVex";
            // Base folder; GetResourceFilePath puts language subfolders and the fallback file
            // under it.
            _rootFolder = "FennoVexResources/Text";
        }

        public List<Topic> GetTopics()
        {
            var languageString = _languageStringService.Get();
            var jsonDictionary = new Dictionary<string, string>();

            try
            {
                // The language string from the service names the subfolder. If that string is
                // empty, this already resolves to the root file.
                jsonDictionary = LoadJsonFromResource(_generalNamespace,
                                                      GetResourceFilePath(languageString, "HelpReferenceQuestions"));
            }
            catch (MvxException)
            {
                // Only MvxException leads to this fallback. A FileNotFoundException raised for an
                // empty resource is not caught here.
                jsonDictionary = LoadJsonFromResource(_generalNamespace,
                                                      GetResourceFilePath("", "HelpReferenceQuestions"));
            }

            // Each JSON key becomes a topic title, and its value becomes the topic text.
            return jsonDictionary.ToList().Select(kvp =>
                                 new Topic()
                                 {
                                     Title = kvp.Key,
                                     Text = kvp.Value
                                 }).ToList();
        }

        /// <summary>
        /// The resource must be a JSON object whose values are all strings. Null or empty resource
        /// text throws FileNotFoundException before deserialization is tried.
        /// </summary>
        public Dictionary<string, string> LoadJsonFromResource(string namespaceKey, string resourcePath)
        {
            var jsonString = _resourceLoader.GetTextResource(resourcePath);
            if (string.IsNullOrEmpty(jsonString))
            {
                throw new FileNotFoundException("Unable to find resource file " + resourcePath);
            }
            return _jsonConverter.DeserializeObject<Dictionary<string, string>>(jsonString);
        }

        /// <summary>
        /// An empty or null folder yields the root path, e.g.
        /// "FennoVexResources/Text/HelpReferenceQuestions.json". A folder "ru" yields
        /// "FennoVexResources/Text/ru/HelpReferenceQuestions.json".
        /// </summary>
        protected virtual string GetResourceFilePath(string whichLocalizationFolder, string whichFile)
        {
            if (string.IsNullOrEmpty(whichLocalizationFolder))
            {
                return _rootFolder + "/" + whichFile + ".json";
            }

            return _rootFolder + "/" + whichLocalizationFolder + "/" + whichFile + ".json";
        }
    }
}
