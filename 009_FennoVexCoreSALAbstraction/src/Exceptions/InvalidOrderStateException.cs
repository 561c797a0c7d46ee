/*
 * Raised for an order in an invalid state; a plain Exception with an optional message.
 */
namespace FennoVex.Core.SAL.Abstraction.Exceptions
{
    using System;

    public class InvalidOrderStateException : Exception
    {
        public InvalidOrderStateException() : base()
        { }
        public InvalidOrderStateException(string message) : base(message)
        { }
    }
}
