/*
 * Holds a language string fixed at construction and returns it unchanged. HelpReferenceService
 * uses it to pick a localized resource subfolder.
 */
namespace FennoVex.Core.MvvmCore.Services
{
    public class LanguageStringService : ILanguageStringService
    {
        private string _languageString = "";

        public LanguageStringService(string languageString)
        {
            _languageString = languageString;
        }
        public string Get()
        {
            return _languageString;
        }
    }

}
