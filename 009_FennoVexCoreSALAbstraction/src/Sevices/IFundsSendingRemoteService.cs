/*
 * Sends a FundsTransfer to an address; senderCanReceive defaults to false.
 */
using FennoVex.ApiShared.DTO;
using System.Threading.Tasks;

namespace FennoVex.Core.SAL.Abstraction.Sevices
{
    public interface IFundsSendingRemoteService
    {
        Task SendAsync(string address, FundsTransfer fundsTransfer, bool senderCanReceive = false);
    }
}
