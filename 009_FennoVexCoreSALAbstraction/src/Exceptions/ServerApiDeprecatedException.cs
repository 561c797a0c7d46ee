/*
 * Deprecated-API error that keeps a content string, readable through Content, and derives from
 * ServerAccessException.
 */
namespace FennoVex.Core.SAL.Abstraction.Exceptions
{
    public class ServerApiDeprecatedException : ServerAccessException
    {
        private const string _message = "Rest Api deprecated exception";
        private string _content;
        public ServerApiDeprecatedException(string content) : base(_message)
        {
            _content = content;
        }
        /// <summary>
        /// When a correlation id is given, the message is empty instead of the fixed deprecation
        /// text.
        /// </summary>
        public ServerApiDeprecatedException(string content, string correlationId) : base(string.Empty, correlationId)
        {
            _content = content;
        }

        public string Content { get => _content; }
    }
}
