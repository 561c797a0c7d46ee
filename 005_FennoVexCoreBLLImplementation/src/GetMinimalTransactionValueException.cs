/*
 * Exception type built only from a message string passed to Exception.
 */
using System;

namespace FennoVex.Core.BLL.Implementation
{
    public class GetMinimalTransactionValueException : Exception
    {
        public GetMinimalTransactionValueException(string message) : base(message)
        {
        }
    }
}
