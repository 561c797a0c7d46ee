/*
 * Language binder that also exposes a separate binder named Global.
 */
using MvvmCross.Localization;

namespace FennoVex.Core.MvvmCore.Services
{
    public interface ISupportGlobalSource : IMvxLanguageBinder
    {
        IMvxLanguageBinder Global { get; }
    }
}
