/*
 * Exception that can be raised with no details or with a caller message.
 */
using System;

namespace FennoVex.Core.BLL.Implementation
{
    public class MarketNotAvailableException : Exception
    {
        public MarketNotAvailableException() : base()
        {
        }

        public MarketNotAvailableException(string message) : base(message)
        {
        }
    }
}
