/*
 * Exception with an empty constructor and one passing a message to the base Exception.
 */
using System;

namespace FennoVex.Core.BLL.Implementation
{
    public class NoSuchUserException : Exception
    {
        public NoSuchUserException() : base()
        {
        }

        public NoSuchUserException(string message) : base(message)
        {
        }
    }
}
