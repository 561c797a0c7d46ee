/*
 * Manages external addresses: list them as ExternalAddressInfo, submit an ExternalAddress, or
 * delete one; deletion takes no address argument.
 */
using FennoVex.ApiShared.DTO;
using System.Threading;
using System.Threading.Tasks;

namespace FennoVex.Core.SAL.Abstraction.Sevices.QiwiWallet
{
    public interface IQiwiWalletRemoteService
    {
        Task<ExternalAddressInfo[]> GetExternalAddresses(CancellationToken ct);
        Task ExternalAddresses(ExternalAddress address, CancellationToken ct);
        Task DeleteExternalAdress(CancellationToken ct);
    }
}
