/*
 * Plain exception for fee errors, with an optional message, outside the server access hierarchy.
 */
namespace FennoVex.Core.SAL.Abstraction.Exceptions.Bitcoin
{
    using System;

    public class FeeErrorException : Exception
    {
        public FeeErrorException() : base()
        { }

        public FeeErrorException(string message) : base(message)
        { }
    }
}
