/*
 * Runs a transfer on the provider side. Its ExecuteTransferAsync matches the transfer service's
 * but also takes InitiateInvoiceDetails and has no verification callback; it has the same stop,
 * continue and in-progress members.
 */
using FennoVex.Core.BLL.Abstraction.Models;
using FennoVex.Core.BLL.Abstraction.Models;
using System;
using System.Threading.Tasks;

namespace FennoVex.Core.BLL.Abstraction.Services.Transfer
{
    public interface ITransferServiceProvider
    {
        /// <summary>
        /// Outcomes arrive only through the four callbacks, because the returned Task carries no
        /// result.
        /// </summary>
        Task ExecuteTransferAsync(TransferModel transferModel,
            InitiateInvoiceDetails initiateInvoiceDetails,
            Action<RedirectTransferStatusModel> redirectStatusCallback,
            Action<ApprovedTransferStatusModel> approvedStatusCallback,
            Action<DeclinedTransferStatusModel> declinedStatusCallback,
            Action<TransferErrorModel> transferErrorCallback);
        void ContinueStatusChecking();
        void StopTransfer();

        int ScheduleClosingIntervalMs { get; }

        bool IsTransactionInProcess { get; }
    }
}
