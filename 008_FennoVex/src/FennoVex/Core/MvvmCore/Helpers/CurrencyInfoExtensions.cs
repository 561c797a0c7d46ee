/*
 * Extension that returns a CurrencyInfo's localized name by looking up its LetterCode in one
 * LanguageBinder shared by every call.
 */
using FennoVex.Core.BLL.Abstraction.Models;
using FennoVex.Core.MvvmCore.Services;

namespace FennoVex.Core.MvvmCore.Helpers
{
    public static class CurrencyInfoExtensions
    {
        private static LanguageBinder _languageBinder = new LanguageBinder();

        public static string GetLocalizedName(this CurrencyInfo currencyInfo)
        {
            return _languageBinder.Currencies.GetText(currencyInfo.LetterCode);
        }
    }
}
