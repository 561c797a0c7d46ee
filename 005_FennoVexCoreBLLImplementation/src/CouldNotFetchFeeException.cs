/*
 * Exception type that carries only a caller-supplied message string.
 */
using System;

namespace FennoVex.Core.BLL.Implementation
{
    public class CouldNotFetchFeeException : Exception
    {
        public CouldNotFetchFeeException(string message) : base(message)
        {
        }
    }
}
