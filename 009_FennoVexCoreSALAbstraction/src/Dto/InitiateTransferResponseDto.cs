/*
 * Response to starting a transfer: the inherited error plus a payment gateway string and invoice
 * details.
 */
namespace FennoVex.Core.SAL.Abstraction.Dto
{
    public class InitiateTransferResponseDto : TransferResponseDto
    {
        public string PaymentGateway { get; set; }
        public InvoiceDetails InvoiceDetails { get; set; }
    }
}
