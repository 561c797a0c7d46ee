/*
 * Exception carrying a caller message; the static New helper returns a fresh instance equivalent
 * to calling the constructor directly.
 */
using System;


namespace FennoVex.Core.BLL.Implementation
{
	public class GetRecentAddressException : System.Exception
	{
        public GetRecentAddressException(String message) : base(message)
        {

        }

        public static GetRecentAddressException New(String message)
        {
            return new GetRecentAddressException(message);
        }

    }
}
