// Stands in for MvvmCross 5's view-model loader (MvvmCross.Core.ViewModels.IMvxViewModelLoader
// and its default implementation).
using System;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using MvvmCross.Platform;
using MvvmCross.Platform.Exceptions;
using MvvmCross.Platform.Platform;

namespace MvvmCross.Core.ViewModels
{
    /// <summary>Creates and initializes the view model a request names.</summary>
    public interface IMvxViewModelLoader
    {
        /// <summary>Creates the view model and runs its lifecycle; <paramref name="savedState"/> may be null.</summary>
        IMvxViewModel LoadViewModel(MvxViewModelRequest request, IMvxBundle savedState);
    }

    /// <summary>
    /// Constructs the view model through the IoC container, then calls each public Init method:
    /// one taking a bundle gets the parameters; one taking a single complex type gets an object
    /// built from the parameters by property name; others get the parameters by argument name
    /// (missing ones: their default). Returned tasks are not awaited (failures are traced). Then
    /// the ReloadState methods the same way when there is saved state, then Start.
    /// </summary>
    public class MvxDefaultViewModelLoader : IMvxViewModelLoader
    {
        /// <inheritdoc />
        public IMvxViewModel LoadViewModel(MvxViewModelRequest request, IMvxBundle savedState)
        {
            IMvxViewModel viewModel;
            try
            {
                viewModel = (IMvxViewModel)Mvx.IocConstruct(request.ViewModelType);
            }
            catch (Exception exception)
            {
                throw new MvxException(exception, "Failed to construct ViewModel {0}", request.ViewModelType?.FullName);
            }

            CallBundleMethods(viewModel, "Init", new MvxBundle(request.ParameterValues));
            if (savedState != null)
            {
                CallBundleMethods(viewModel, "ReloadState", savedState);
            }

            viewModel.Start();
            return viewModel;
        }

        private static void CallBundleMethods(IMvxViewModel viewModel, string methodName, IMvxBundle bundle)
        {
            var methods = viewModel.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance)
                .Where(m => m.Name == methodName && !m.IsAbstract && !m.ContainsGenericParameters)
                .ToList();
            foreach (var method in methods)
            {
                var parameters = method.GetParameters();
                object[] arguments;
                if (parameters.Length == 1 && parameters[0].ParameterType == typeof(IMvxBundle))
                {
                    arguments = new object[] { bundle };
                }
                else if (parameters.Length == 1 && !MvxBundleValues.IsSimple(parameters[0].ParameterType))
                {
                    arguments = new[] { MvxBundleValues.ToObject(bundle.Data, parameters[0].ParameterType) };
                }
                else
                {
                    arguments = parameters.Select(p => ReadArgument(bundle, p)).ToArray();
                }

                object result;
                try
                {
                    result = method.Invoke(viewModel, arguments);
                }
                catch (TargetInvocationException exception)
                {
                    throw new MvxException(exception.InnerException, "{0}.{1} failed", viewModel.GetType().Name, methodName);
                }

                if (result is Task task)
                {
                    task.ContinueWith(
                        t => MvxTrace.Warning("{0}.{1} failed: {2}", viewModel.GetType().Name, methodName, t.Exception),
                        TaskContinuationOptions.OnlyOnFaulted);
                }
            }
        }

        private static object ReadArgument(IMvxBundle bundle, ParameterInfo parameter)
        {
            if (bundle.Data.TryGetValue(parameter.Name, out var text))
            {
                return MvxBundleValues.FromText(text, parameter.ParameterType);
            }

            if (parameter.HasDefaultValue)
            {
                return parameter.DefaultValue;
            }

            return parameter.ParameterType.IsValueType ? Activator.CreateInstance(parameter.ParameterType) : null;
        }
    }
}
