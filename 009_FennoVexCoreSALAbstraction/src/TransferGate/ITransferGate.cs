/*
 * Gateway contract for card deposits: start a transfer from a FundsPurchase and report purchase
 * feedback for it.
 */
using System.Threading.Tasks;
using FennoVex.ApiShared.DTO;
using FennoVex.Core.SAL.Abstraction.Dto;

namespace FennoVex.Core.SAL.Abstraction.TransferGate
{
    public interface ITransferGate
    {
        Task<InitiateTransferResponseDto> InitiateTransferAsync(FundsPurchase cardDeposit);
        Task PurchaseFeedback(FundsPurchase cardDeposit);
    }
}
