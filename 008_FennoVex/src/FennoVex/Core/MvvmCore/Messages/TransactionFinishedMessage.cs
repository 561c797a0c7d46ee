/*
 * Messenger message that reports how a transaction ended, as one of three statuses. It also
 * carries an optional untyped argument object.
 */
using MvvmCross.Plugins.Messenger;

namespace FennoVex.Core.MvvmCore.Messages
{
    public class TransactionFinishedMessage : MvxMessage
    {
        public enum TransactionStatus
        {
            Approved,
            Declined,
            Error
        }
        public TransactionStatus Status { get; private set; }
        /// <summary>
        /// Null unless the sender passes a value to the constructor.
        /// </summary>
        public object Args { get; private set; }

        public TransactionFinishedMessage(object sender,
                                    TransactionStatus status,
                                    object args = null)
            : base(sender)
        {
            Status = status;
			Args = args;
        }
	}
}
