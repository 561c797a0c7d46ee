// Stands in for MvvmCross 5's view model types (MvvmCross.Core.ViewModels: IMvxViewModel,
// MvxViewModel, IMvxViewModelInitializer, IMvxNavigationSerializer).
using System.Threading.Tasks;
using MvvmCross.Platform.Platform;

namespace MvvmCross.Core.ViewModels
{
    /// <summary>A view model, as the view-model loader drives it.</summary>
    public interface IMvxViewModel
    {
        /// <summary>Called once after Init and state reload.</summary>
        void Start();

        /// <summary>Restores saved state.</summary>
        void ReloadState(IMvxBundle state);
    }

    /// <summary>
    /// Base view model. Lifecycle (see <see cref="MvxDefaultViewModelLoader"/>): constructor,
    /// every public Init method, ReloadState when there is saved state, then <see cref="Start"/>.
    /// </summary>
    public abstract class MvxViewModel : MvxNavigatingObject, IMvxViewModel
    {
        /// <inheritdoc />
        public virtual void Start()
        {
        }

        /// <inheritdoc />
        public void ReloadState(IMvxBundle state)
        {
            ReloadFromBundle(state);
        }

        /// <summary>Restores saved state; empty by default.</summary>
        protected virtual void ReloadFromBundle(IMvxBundle state)
        {
        }
    }

    /// <summary>A view model shown with a typed parameter (sent as JSON under the key "parameter").</summary>
    public interface IMvxViewModelInitializer<TInit>
    {
        /// <summary>Initializes from the parameter.</summary>
        Task Init(TInit parameter);
    }

    /// <summary>Gives the serializer used for navigation requests.</summary>
    public interface IMvxNavigationSerializer
    {
        /// <summary>The serializer.</summary>
        IMvxTextSerializer Serializer { get; }
    }
}
