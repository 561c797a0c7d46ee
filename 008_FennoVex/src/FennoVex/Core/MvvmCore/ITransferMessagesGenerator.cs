/*
 * Builds dialog text from a TransactionFinishedMessage, for declined transactions and for failed
 * transactions.
 */
using FennoVex.Core.MvvmCore.Messages;

namespace FennoVex.Core.MvvmCore
{
    public interface ITransferMessagesGenerator
    {
        string GenerateDeclinedDialogMessage(TransactionFinishedMessage message);
        string GenerateErrorDialogMessage(TransactionFinishedMessage message);
    }
}
