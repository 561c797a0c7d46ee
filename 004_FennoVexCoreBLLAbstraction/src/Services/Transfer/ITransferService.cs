/*
 * Runs a transfer and reports its outcome through callbacks for redirect, approval, decline and
 * error, plus an asynchronous verification-approval hook. Flags show whether a transaction or a
 * verification is in progress. StopTransfer, ContinueStatusChecking and PurchaseFeedback control
 * or follow up on a transfer.
 */
using FennoVex.Core.BLL.Abstraction.Models;
using System;
using System.Threading.Tasks;

namespace FennoVex.Core.BLL.Abstraction.Services.Transfer
{
    public interface ITransferService
    {
        /// <summary>
        /// The verification callback returns a Task, so the transfer can await asynchronous work it
        /// does.
        /// </summary>
        Task ExecuteTransferAsync(TransferModel transferModel,
            Action<RedirectTransferStatusModel> redirectStatusCallback,
            Action<ApprovedTransferStatusModel> approvedStatusCallback,
            Action<DeclinedTransferStatusModel> declinedStatusCallback,
            Action<TransferErrorModel> transferErrorCallback,
            Func<VerificationApproveModel, Task> verificationApproveCallback);

        void StopTransfer();
        Task PurchaseFeedback(TransferSession transferSession, TransferModel transferModel);

        bool IsTransactionInProcess { get; }
        bool IsVerificationInProcess { get; }
        Guid LastTransactionGuid { get; }

        int ScheduleClosingIntervalMs { get; }

        string ProcessedPaymentPageUrl { get; }

        void ContinueStatusChecking();
    }
}
