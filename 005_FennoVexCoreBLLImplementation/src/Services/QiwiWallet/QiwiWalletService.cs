/*
 * Thin pass-through from the business layer to the remote QIWI wallet service for deleting,
 * submitting and listing external addresses. Each method awaits the matching remote call with the
 * caller's token and returns its result unchanged.
 */
using FennoVex.Core.BLL.Abstraction.Services.QiwiWallet;
using FennoVex.Core.SAL.Abstraction.Sevices.QiwiWallet;
using FennoVex.ApiShared.DTO;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace FennoVex.Core.BLL.Implementation.Services.QiwiWallet
{
    public class QiwiWalletService : IQiwiWalletService
    {
        IQiwiWalletRemoteService _qiwiWalletRemoteService;

        public QiwiWalletService(IQiwiWalletRemoteService qiwiWalletRemoteService)
        {
            _qiwiWalletRemoteService = qiwiWalletRemoteService ?? throw new ArgumentNullException(nameof(qiwiWalletRemoteService));
        }

        public async Task DeleteExternalAddress(CancellationToken ct)
        {
            // Takes no address, so which entry is removed is decided by the remote side.
            await _qiwiWalletRemoteService.DeleteExternalAdress(ct);
        }

        public async Task ExternalAddresses(ExternalAddress address, CancellationToken ct)
        {
            // The address is forwarded as given, without validation.
            await _qiwiWalletRemoteService.ExternalAddresses(address, ct);
        }

        public async Task<ExternalAddressInfo[]> GetExternalAddresses(CancellationToken ct)
        {
            return await _qiwiWalletRemoteService.GetExternalAddresses(ct);
        }
    }
}
