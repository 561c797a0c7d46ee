/*
 * Exception carrying a caller message, plus a static New helper that simply calls the constructor.
 */
using System;

namespace FennoVex.Core
{
    public class NotEnoughFundsException : System.Exception
    {
        public NotEnoughFundsException(String message) : base(message)
        {

        }

        public static NotEnoughFundsException New(String message)
        {
            return new NotEnoughFundsException(message);
        }
    }
}
