/*
 * Exception type with an empty constructor and one that passes a caller message to Exception.
 */
using System;

namespace FennoVex.Core.BLL.Implementation
{
    public class FeeErrorException : Exception
    {
        public FeeErrorException() : base()
        {
        }

        public FeeErrorException(string message) : base(message)
        {
        }
    }
}
