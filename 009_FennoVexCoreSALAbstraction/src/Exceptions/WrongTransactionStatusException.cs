/*
 * Wrong transaction status error, a RemoteSyncException whose message may be left out.
 */
namespace FennoVex.Core.SAL.Abstraction.Exceptions
{
    public class WrongTransactionStatusException : RemoteSyncException
    {
        public WrongTransactionStatusException(string msg = null) : base(msg)
        { }
    }
}
