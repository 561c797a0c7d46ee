/*
 * Asynchronous validation with cancellation, in an untyped form taking any object and a typed form
 * for T that extends it.
 */
using System.Threading;
using System.Threading.Tasks;

namespace FennoVex.Core.MvvmCore
{
    public interface IAsyncValidator
    {
        Task<ValidationResult> ValidateAsync(object obj, CancellationToken cancellationToken);
    }

    public interface IAsyncValidator<T> : IAsyncValidator
    {
        Task<ValidationResult> ValidateAsync(T obj, CancellationToken cancellationToken);
    }
}
