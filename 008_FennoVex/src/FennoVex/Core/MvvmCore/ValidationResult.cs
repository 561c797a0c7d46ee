/*
 * Outcome of a validator: a pass flag, a message and optional data.
 */
namespace FennoVex.Core.MvvmCore
{
    public class ValidationResult
    {
        public bool Success { get; set; }
        public string Message { get; set; }
        public object Data { get; set; }
    }
}
