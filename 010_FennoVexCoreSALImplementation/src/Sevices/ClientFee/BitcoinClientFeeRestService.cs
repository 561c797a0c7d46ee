/*
 * Ties the shared client fee service to Bitcoin. Each call forwards its purchase or transfer type
 * together with the Btc code fixed in the constructor, and returns the shared service's task
 * unchanged.
 */
using FennoVex.ApiShared;
using FennoVex.ApiShared.DTO;
using FennoVex.Core.SAL.Abstraction.Sevices;
using FennoVex.Core.SAL.Abstraction.Sevices.Authorization;
using FennoVex.Core.AL.Abstraction;
using System;
using System.Threading.Tasks;

namespace FennoVex.Core.SAL.Implementation.Sevices.ClientFee
{
    public class BitcoinClientFeeRestService : IBitcoinClientFeeRestService, IClientFeeRemoteService
    {
        private IBaseClientFeeRestService _baseClientFeeRestService;

        /// <summary>
        /// Set once in the constructor and never changed, so every request from this instance asks
        /// for Btc fees.
        /// </summary>
        private CurrencyCode _currencyCode;

        public BitcoinClientFeeRestService(IBaseClientFeeRestService baseClientFeeRestService)
        {
            _baseClientFeeRestService = baseClientFeeRestService ?? throw new ArgumentNullException(nameof(baseClientFeeRestService));
            _currencyCode = CurrencyCode.Btc;
        }

        public Task<ClientFeeToken> GetInboundFeeToken(PurchaseTypes type)
        {
            return _baseClientFeeRestService.GetInboundFeeToken(type,_currencyCode);
        }

        public Task<ClientFeeToken> GetOutboundFeeToken(TransferTypes type)
        {
            return _baseClientFeeRestService.GetOutboundFeeToken(type, _currencyCode);
        }
    }
}
