/*
 * Serves two roles from one object. It exposes the KYC URL read from a URL provider, and it
 * forwards KYC status queries to the remote service.
 */
using FennoVex.Core.BLL.Abstraction.Services;
using FennoVex.Core.SAL.Abstraction.Sevices;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace FennoVex.Core.BLL.Implementation.Services
{
    public class KYCService : IKYCUrlService, IKYCService
    {
        private IIKYCUrlProvider _KYCUrlProvider;
        private IKYCRemoteService _KYCRemoteService;

        public KYCService(IKYCRemoteService KYCRemoteService, IIKYCUrlProvider KYCUrlProvider)
        {
            _KYCUrlProvider = KYCUrlProvider ?? throw new ArgumentNullException(nameof(KYCUrlProvider));
            _KYCRemoteService = KYCRemoteService ?? throw new ArgumentNullException(nameof(KYCRemoteService));
        }

        /// <summary>
        /// Read from the provider on every access, so nothing is cached here.
        /// </summary>
        public string UrlString => _KYCUrlProvider.UrlString;

        public async Task<bool> GetKYCStatusAsync(CancellationToken ct)
        {
            // The cancellation token passes straight through to the remote call.
            return await _KYCRemoteService.GetKYCStatusAsync(ct);
        }
    }
}
