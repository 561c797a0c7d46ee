/*
 * Exception carrying a caller-supplied message; its static New method simply returns a new
 * instance built with that message.
 */
using System;

namespace FennoVex.Core.BLL.Implementation
{
    public class RecipientNotExistException : System.Exception
    {
        public RecipientNotExistException(String message) : base(message)
        {

        }

        public static RecipientNotExistException New(String message)
        {
            return new RecipientNotExistException(message);
        }
    }
}
