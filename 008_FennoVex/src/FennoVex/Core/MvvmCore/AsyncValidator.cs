/*
 * Base class for asynchronous validators of a T value. The constructors chain to store an
 * argument, an optional text source and an optional view model for subclasses. The untyped
 * ValidateAsync casts its input to T and awaits the typed overload that each subclass supplies.
 */
using FennoVex.Core.MvvmCore.Services;
using FennoVex.Core.BLL.Abstraction;
using System.Threading.Tasks;
using System.Threading;

namespace FennoVex.Core.MvvmCore
{
    public abstract class AsyncValidator<T> : IAsyncValidator<T>
    {
        public ISupportGlobalSource _textSource;
        protected BaseViewModel _viewModel;
        protected object Argument { get; }


        public AsyncValidator(object arg)
        {
            Argument = arg;
        }

        public AsyncValidator(object arg, ISupportGlobalSource textSource) : this(arg)
        {
            _textSource = textSource;
        }

        public AsyncValidator(object arg, ISupportGlobalSource textSource, BaseViewModel viewModel) : this(arg, textSource)
        {
            _viewModel = viewModel;
        }
        public async Task<ValidationResult> ValidateAsync(object obj, CancellationToken cancellationToken)
        {
            // An obj of another type throws InvalidCastException here. A null obj passes for a
            // reference-type T but throws for a non-nullable value type.
            var objConverted = (T)obj;
            return await ValidateAsync(objConverted, cancellationToken);
        }

        public abstract Task<ValidationResult> ValidateAsync(T obj, CancellationToken cancellationToken);

    }
}
