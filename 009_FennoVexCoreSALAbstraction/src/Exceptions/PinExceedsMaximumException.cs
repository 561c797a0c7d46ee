/*
 * Signals a PIN over its maximum; a plain Exception, with or without a message.
 */
namespace FennoVex.Core.SAL.Abstraction.Exceptions
{
    using System;

    public class PinExceedsMaximumException : Exception
    {
        public PinExceedsMaximumException() : base()
        {
        }
        public PinExceedsMaximumException(string msg) : base(msg)
        {
        }
    }
}
