/*
 * Lists external addresses as info records, submits one address, and deletes an external address;
 * the delete takes no address argument.
 */
using FennoVex.ApiShared.DTO;
using System.Threading;
using System.Threading.Tasks;

namespace FennoVex.Core.BLL.Abstraction.Services.QiwiWallet
{
    public interface IQiwiWalletService
    {
        Task<ExternalAddressInfo[]> GetExternalAddresses(CancellationToken ct = default);
        Task ExternalAddresses(ExternalAddress address, CancellationToken ct = default);
        Task DeleteExternalAddress(CancellationToken ct = default);
    }
}
