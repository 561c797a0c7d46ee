/*
 * Signals a rejected request. It derives from RemoteSyncException, so handlers for that base also
 * catch it.
 */
namespace FennoVex.Core.SAL.Abstraction.Exceptions
{
    public class BadRequestException : RemoteSyncException
    {
        public BadRequestException() : base()
        { }
        public BadRequestException(string msg) : base(msg)
        { }
    }
}
