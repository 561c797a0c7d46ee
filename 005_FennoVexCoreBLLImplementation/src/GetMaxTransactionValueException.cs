/*
 * Exception type whose only constructor requires a caller-supplied message.
 */
using System;

namespace FennoVex.Core.BLL.Implementation
{
    public class GetMaxTransactionValueException : Exception
    {
        public GetMaxTransactionValueException(string message) : base(message)
        {
        }
    }
}
