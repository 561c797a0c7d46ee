/*
 * Produces dialog strings for declined and for erroneous TransactionFinishedMessage values.
 */
namespace FennoVex.Core.MvvmCore.Messages
{
    public interface ITransferMessagesGenerator
    {
        string GenerateDeclinedDialogMessage(TransactionFinishedMessage message);
        string GenerateErrorDialogMessage(TransactionFinishedMessage message);
    }
}
