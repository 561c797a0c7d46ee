/*
 * Gets a deposit address and QR for one crypto currency. It posts a FundsPurchase whose source and
 * target are both that currency, then reads the "cryptoAddress" and "qr" entries from the returned
 * Invoice's details into a CryptoWalletDto.
 */
using System.Threading;
using System.Threading.Tasks;
using FennoVex.ApiShared;
using FennoVex.ApiShared.DTO;
using FennoVex.Core.SAL.Abstraction.Dto;
using FennoVex.Core.SAL.Abstraction.Rest;
using FennoVex.Core.SAL.Abstraction.Sevices;
using FennoVex.Core.SAL.Abstraction.Sevices.Authorization;
using FennoVex.Core.SAL.Implementation.Sevices.Reserve;
using FennoVex.Core.AL.Abstraction;

namespace FennoVex.Core.SAL.Implementation.Sevices.CryptoWallet
{
    public class UserCryptoWalletRemoteService : BaseRemoteService, IUserCryptoWalletRemoteService
    {
        public UserCryptoWalletRemoteService(IRestService restService, ITokenService tokenService,
            IBuildConfiguration buildConfiguration, ISettingsProvider settingsProvider) : base(restService,
            tokenService, buildConfiguration, settingsProvider)
        {
        }

        /// <summary>
        /// Only Code is set on each Money object and no amount is given. Both result fields are
        /// cast to string straight from InvoiceDetails.
        /// </summary>
        public async Task<CryptoWalletDto> GetCryptoWalletAsync(CurrencyCode currency, CancellationToken ct)
        {
            // If MakeUrl returns null, an empty string is used as the URL.
            var url = Utils.MakeUrl("v1/account", "balance") ?? "";

            var data = new FundsPurchase
            {
                SourceMoney = new Money { Code = currency },
                TargetMoney = new Money { Code = currency },
            };

            // The token service's Token is sent unchanged, and ct is forwarded to the post.
            var result = await _restService.PostRequestAsync<Invoice>(url, data, ct, _tokenService.Token);

            return new CryptoWalletDto()
            {
                Address = (string)result.InvoiceDetails["cryptoAddress"],
                Qr = (string)result.InvoiceDetails["qr"]
            };
        }
    }
}
