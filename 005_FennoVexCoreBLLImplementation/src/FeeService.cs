/*
 * Fetches inbound and outbound fee tokens for a currency and returns them as FeeModel objects.
 * Each call converts the business Currency to a CurrencyCode through the injected mapper. It then
 * asks the factory provider for the remote services bound to that code and awaits their
 * ClientFeeProvider. Fee, expiry and signature are copied across field by field, and the class
 * keeps no state between calls beyond its two injected dependencies.
 */
using FennoVex.Core.BLL.Abstraction;
using FennoVex.Core.BLL.Abstraction.Models;
using FennoVex.Core.BLL.Abstraction.Models;
using FennoVex.Core.SAL.Abstraction;
using System;
using System.Threading.Tasks;
using FennoVex.Core.Common;
using Models = FennoVex.Core.BLL.Abstraction.Models;
using FennoVex.ApiShared;

namespace FennoVex.Core.BLL.Implementation
{
    public class FeeService : IFeeService
    {
        private readonly IRemoteServicesFactoryProvider _remoteServicesFactoryProvider;
        /// <summary>
        /// When this is SalCurrencyMapper, its MapToEntity throws ArgumentOutOfRangeException for a
        /// currency missing from the currencies dictionary, before any remote call is made.
        /// </summary>
        private readonly IMapper<CurrencyCode, Currency?> _salCurrencyMapper;

        public FeeService(IRemoteServicesFactoryProvider remoteServicesFactoryProvider, IMapper<CurrencyCode, Currency?> salCurrencyMapper)
        {
            _remoteServicesFactoryProvider = remoteServicesFactoryProvider ?? throw new ArgumentNullException(nameof(remoteServicesFactoryProvider));
            _salCurrencyMapper = salCurrencyMapper ?? throw new ArgumentNullException(nameof(salCurrencyMapper));
        }

        public async Task<FeeModel> GetInboundFeeAsync(PurchaseTypes type, Currency currentCurrency)
        {
            // The mapped code picks which remote service set answers, and exceptions from the
            // mapper or the remote call reach the caller unwrapped.
            var feeDto = await _remoteServicesFactoryProvider
                .Provide(_salCurrencyMapper.ToEntity(currentCurrency)).ClientFeeProvider.GetInboundFeeToken(type);

            return new FeeModel
            {
                Fee = feeDto.Fee,
                ExpiresOn = feeDto.ExpiresOn,
                Signature = feeDto.Signature
            };
        }

        public async Task<FeeModel> GetOutboundFeeAsync(TransferTypes type, Currency currentCurrency)
        {
            // Same path as the inbound method, but keyed by TransferTypes and calling
            // GetOutboundFeeToken.
            var feeDto = await _remoteServicesFactoryProvider
                .Provide(_salCurrencyMapper.ToEntity(currentCurrency)).ClientFeeProvider.GetOutboundFeeToken(type);

            return new FeeModel
            {
                Fee = feeDto.Fee,
                ExpiresOn = feeDto.ExpiresOn,
                Signature = feeDto.Signature
            };
        }
	}
}
