/*
 * Signals too many verification code attempts.
 */
namespace FennoVex.Core.SAL.Abstraction.Exceptions
{
    public class PhoneNumberVerificationCodeAttemptsExceededException : BaseException
    {
        public PhoneNumberVerificationCodeAttemptsExceededException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// With a single argument, overload resolution picks the first constructor; this one binds
        /// only when a correlation id is also given.
        /// </summary>
        public PhoneNumberVerificationCodeAttemptsExceededException(string message, string correlationId = null)
            : base(message)
        {
        }
    }
}
