/*
 * Base class for synchronous validators of a T value. The constructors keep an optional text
 * source and view model. Validate(object) casts its input to T and calls the subclass's typed
 * Validate.
 */
using FennoVex.Core.MvvmCore.Services;
using FennoVex.Core.BLL.Abstraction;

namespace FennoVex.Core.MvvmCore
{
    public abstract class Validator<T> : IValidator<T>
    {
        public ISupportGlobalSource _textSource;
        protected BaseViewModel _viewModel;

        public Validator(object arg)
        {
        }
        public Validator(object arg, ISupportGlobalSource textSource)
        {
            _textSource = textSource;
        }

        public Validator(object arg, ISupportGlobalSource textSource, BaseViewModel viewModel)
        {
            _textSource = textSource;
            _viewModel = viewModel;
        }

        public virtual ValidationResult Validate(object obj)
        {
            // A value of another type throws InvalidCastException. Validate(object) is virtual, so
            // a subclass may replace this cast.
            var objConverted = (T)obj;
            return Validate(objConverted);
        }

        public abstract ValidationResult Validate(T obj);

    }
}
