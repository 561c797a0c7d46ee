/*
 * Language binder that also exposes a separate binder named Currencies.
 */
using MvvmCross.Localization;

namespace FennoVex.Core.MvvmCore.Services
{
    public interface ISupportCurrenciesSource : IMvxLanguageBinder
    {
        IMvxLanguageBinder Currencies { get; }
    }
}
