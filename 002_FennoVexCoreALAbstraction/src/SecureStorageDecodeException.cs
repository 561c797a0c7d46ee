/*
 * Declares an exception type derived from SecureStorageException, so handlers that catch the base
 * type also receive it.
 */
using System;

namespace FennoVex.Core.AL.Abstraction
{
    public class SecureStorageDecodeException : SecureStorageException
    {
        public SecureStorageDecodeException()
        {
        }

        public SecureStorageDecodeException(string message) : base(message)
        {
        }

        /// <summary>
        /// Keeps the causing exception available as InnerException.
        /// </summary>
        public SecureStorageDecodeException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
