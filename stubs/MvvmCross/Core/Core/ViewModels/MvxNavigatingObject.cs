// Stands in for MvvmCross 5's navigation from view models (MvvmCross.Core.ViewModels:
// MvxNavigatingObject, MvxViewModelRequest, presentation hints).
using System;
using System.Collections.Generic;
using MvvmCross.Core.Views;
using MvvmCross.Platform;
using MvvmCross.Platform.Platform;

namespace MvvmCross.Core.ViewModels
{
    /// <summary>
    /// Base of objects that navigate. A show becomes a <see cref="MvxViewModelRequest"/> and a
    /// close an <see cref="MvxClosePresentationHint"/>, both handed to the registered
    /// <see cref="IMvxViewDispatcher"/>.
    /// </summary>
    public abstract class MvxNavigatingObject : MvxNotifyPropertyChanged
    {
        /// <summary>Shows <typeparamref name="TViewModel"/>; the parameter object's simple public properties become its parameters.</summary>
        protected bool ShowViewModel<TViewModel>(object parameterValuesObject = null, IMvxBundle presentationBundle = null)
            where TViewModel : IMvxViewModel
        {
            return ShowViewModel(typeof(TViewModel), parameterValuesObject, presentationBundle);
        }

        /// <summary>Shows <typeparamref name="TViewModel"/> with the bundle's values as parameters.</summary>
        protected bool ShowViewModel<TViewModel>(IMvxBundle parameterBundle, IMvxBundle presentationBundle = null)
            where TViewModel : IMvxViewModel
        {
            return ShowViewModel(typeof(TViewModel), parameterBundle, presentationBundle);
        }

        /// <summary>Shows <typeparamref name="TViewModel"/> with <paramref name="parameter"/> as JSON under the key "parameter".</summary>
        protected bool ShowViewModel<TViewModel, TInit>(TInit parameter, IMvxBundle presentationBundle = null)
            where TViewModel : IMvxViewModelInitializer<TInit>
        {
            var json = Mvx.Resolve<IMvxJsonConverter>().SerializeObject(parameter);
            var parameters = new MvxBundle(new Dictionary<string, string> { { "parameter", json } });
            return ShowViewModel(typeof(TViewModel), parameters, presentationBundle);
        }

        /// <summary>Shows the view model of <paramref name="viewModelType"/>.</summary>
        protected bool ShowViewModel(Type viewModelType, object parameterValuesObject = null, IMvxBundle presentationBundle = null)
        {
            var parameters = new MvxBundle(MvxBundleValues.FromObject(parameterValuesObject));
            var request = new MvxViewModelRequest(viewModelType, parameters, presentationBundle);
            MvxTrace.Trace("Showing ViewModel {0}", viewModelType.Name);
            return Mvx.TryResolve<IMvxViewDispatcher>(out var dispatcher) && dispatcher.ShowViewModel(request);
        }

        /// <summary>Hands <paramref name="hint"/> to the view dispatcher.</summary>
        protected bool ChangePresentation(MvxPresentationHint hint)
        {
            MvxTrace.Trace("Requesting presentation change {0}", hint.GetType().Name);
            return Mvx.TryResolve<IMvxViewDispatcher>(out var dispatcher) && dispatcher.ChangePresentation(hint);
        }

        /// <summary>Asks the view dispatcher to close <paramref name="viewModel"/>.</summary>
        protected bool Close(IMvxViewModel viewModel)
        {
            return ChangePresentation(new MvxClosePresentationHint(viewModel));
        }
    }

    /// <summary>A request to show a view model.</summary>
    public class MvxViewModelRequest
    {
        /// <summary>An empty request (for deserializers).</summary>
        public MvxViewModelRequest()
        {
        }

        /// <summary>A request for <paramref name="viewModelType"/>; a null bundle leaves its values null.</summary>
        public MvxViewModelRequest(Type viewModelType, IMvxBundle parameterBundle, IMvxBundle presentationBundle)
        {
            ViewModelType = viewModelType;
            ParameterValues = parameterBundle?.Data;
            PresentationValues = presentationBundle?.Data;
        }

        /// <summary>The view model to show.</summary>
        public Type ViewModelType { get; set; }

        /// <summary>The navigation parameters, read by the view model's Init methods.</summary>
        public IDictionary<string, string> ParameterValues { get; set; }

        /// <summary>Values for the presenter, such as NavigationMode.</summary>
        public IDictionary<string, string> PresentationValues { get; set; }
    }

    /// <summary>A request to change what the screen presents.</summary>
    public abstract class MvxPresentationHint
    {
    }

    /// <summary>A request to close a view model.</summary>
    public class MvxClosePresentationHint : MvxPresentationHint
    {
        /// <summary>A request to close <paramref name="viewModelToClose"/>.</summary>
        public MvxClosePresentationHint(IMvxViewModel viewModelToClose)
        {
            ViewModelToClose = viewModelToClose;
        }

        /// <summary>The view model to close.</summary>
        public IMvxViewModel ViewModelToClose { get; }
    }
}
