// Stands in for MvvmCross 5's MvvmCross.Core.Views.IMvxViewDispatcher.
using MvvmCross.Core.ViewModels;
using MvvmCross.Platform.Core;

namespace MvvmCross.Core.Views
{
    /// <summary>
    /// The screen: shows requested view models and applies presentation hints. The host
    /// registers it, usually also as the <see cref="IMvxMainThreadDispatcher"/>.
    /// </summary>
    public interface IMvxViewDispatcher : IMvxMainThreadDispatcher
    {
        /// <summary>Shows the requested view model.</summary>
        bool ShowViewModel(MvxViewModelRequest request);

        /// <summary>Applies <paramref name="hint"/>, such as closing a view model.</summary>
        bool ChangePresentation(MvxPresentationHint hint);
    }
}
