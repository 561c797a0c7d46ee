/*
 * Plain exception for an invalid PIN, with an optional message.
 */
namespace FennoVex.Core.SAL.Abstraction.Exceptions
{
    using System;

    public class PinInvalidException : Exception
    {
        public PinInvalidException() : base()
        { }

        public PinInvalidException(string message) : base(message)
        {
        }
    }
}
