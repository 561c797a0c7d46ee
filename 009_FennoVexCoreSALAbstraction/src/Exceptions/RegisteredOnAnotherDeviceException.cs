/*
 * Signals registration on another device; a plain Exception with an optional message.
 */
namespace FennoVex.Core.SAL.Abstraction.Exceptions
{
    using System;

    public class RegisteredOnAnotherDeviceException : Exception
    {
        public RegisteredOnAnotherDeviceException() : base()
        { }

        public RegisteredOnAnotherDeviceException(string message) : base(message)
        {
        }
    }
}
