/*
 * Declares a second SecureStorageException subtype, so callers can catch it on its own or together
 * with its sibling through the shared base.
 */
using System;

namespace FennoVex.Core.AL.Abstraction
{
    public class SecureStorageEncodeException : SecureStorageException
    {
        public SecureStorageEncodeException()
        {
        }

        public SecureStorageEncodeException(string message) : base(message)
        {
        }

        public SecureStorageEncodeException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
