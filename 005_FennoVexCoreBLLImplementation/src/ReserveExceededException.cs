/*
 * Exception offering an empty constructor and one that passes a message to Exception.
 */
using System;

namespace FennoVex.Core.BLL.Implementation
{
    public class ReserveExceededException : Exception
    {
        public ReserveExceededException() : base()
        {
        }

        public ReserveExceededException(string message) : base(message)
        {
        }
    }
}
