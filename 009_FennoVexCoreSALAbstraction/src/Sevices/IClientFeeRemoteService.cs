/*
 * Fetches a ClientFeeToken, with inbound fees keyed by PurchaseTypes and outbound fees by
 * TransferTypes.
 */
using FennoVex.ApiShared;
using FennoVex.ApiShared.DTO;
using System.Threading.Tasks;

namespace FennoVex.Core.SAL.Abstraction.Sevices
{
    public interface IClientFeeRemoteService
    {
        Task<ClientFeeToken> GetInboundFeeToken(PurchaseTypes type);
        Task<ClientFeeToken> GetOutboundFeeToken(TransferTypes type);
    }
}
