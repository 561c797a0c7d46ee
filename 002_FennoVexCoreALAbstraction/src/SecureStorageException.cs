/*
 * Root of this exception family: both sibling types derive from it, and it derives directly from
 * System.Exception.
 */
using System;

namespace FennoVex.Core.AL.Abstraction
{
    public class SecureStorageException : Exception
    {
        public SecureStorageException()
        {
        }

        public SecureStorageException(string message) : base(message)
        {
        }

        public SecureStorageException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
