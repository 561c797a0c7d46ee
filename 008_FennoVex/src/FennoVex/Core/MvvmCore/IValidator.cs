/*
 * Synchronous validation, untyped for any object and typed for T.
 */
namespace FennoVex.Core.MvvmCore
{
    public interface IValidator
    {
        ValidationResult Validate(object obj);
    }

    public interface IValidator<T> : IValidator
    {
        ValidationResult Validate(T obj);
    }
}
