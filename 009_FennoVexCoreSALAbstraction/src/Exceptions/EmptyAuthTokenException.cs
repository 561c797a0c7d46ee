namespace FennoVex.Core.SAL.Abstraction.Exceptions
{
    using System;

    /// <summary>
    /// An exception thrown when an empty authentication token is passed.
    /// </summary>
    public class EmptyAuthTokenException : ArgumentException
    {
        /// <summary>
        /// Fixed message, so every instance reads the same.
        /// </summary>
        private const string _message = "The token can't be an empty string, null or whitespaces";

        public EmptyAuthTokenException() : base(_message) { }
    }
}
