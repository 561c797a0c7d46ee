/*
 * Carries the server's error reply for a failed request: the message, the correlation id and,
 * through the three-argument constructor, the parsed error model. Subclasses name specific
 * refusals.
 */
namespace FennoVex.Core.SAL.Abstraction.Exceptions
{
    using FennoVex.ApiShared.DTO;

    /// <summary>
    /// The server answered with an error for this request.
    /// </summary>
    public class RemoteSyncException : BaseException
    {
        public RemoteSyncException()
        {
        }

        public RemoteSyncException(string message) : base(message)
        {
        }

        public RemoteSyncException(string message, string correlationId) : base(message, correlationId)
        {
        }

        /// <summary>
        /// Only this constructor sets Error; after the other three it stays null.
        /// </summary>
        public RemoteSyncException(string message, ErrorModel error, string correlationId) : base(message, correlationId)
        {
            Error = error;
        }

        public ErrorModel Error { get; }
    }
}
