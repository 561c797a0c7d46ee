/*
 * Localization binder for view text that also exposes two shared binders, Global and Currencies,
 * in the FennoVex namespace. Each property read creates a new binder.
 */
using MvvmCross.Localization;

namespace FennoVex.Core.MvvmCore.Services
{
    public class LanguageBinder : MvxLanguageBinder, ISupportGlobalSource, ISupportCurrenciesSource
    {
        public LanguageBinder() : base(null, null)
        {
        }

        public LanguageBinder(string space, string typename) : base(space, typename)
        {
        }
        public IMvxLanguageBinder Global => new MvxLanguageBinder("FennoVex", "Global");

        public IMvxLanguageBinder Currencies => new MvxLanguageBinder("FennoVex", "Currencies");
    }
}
