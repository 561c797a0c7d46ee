/*
 * Reads and updates the user's recent Litecoin transfer addresses through the account
 * recentaddresses resource. GetRecentAddresses sends the requested count and transfer type with
 * the currency fixed to LTC, and UpdateAddress posts a single AddressDescription to the same
 * resource. Neither call can be cancelled, and both send the current auth token.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using FennoVex.Core.AL.Abstraction;
using FennoVex.ApiShared;
using FennoVex.ApiShared.DTO;
using FennoVex.Core.SAL.Abstraction.Rest;
using FennoVex.Core.SAL.Abstraction.Sevices;
using FennoVex.Core.SAL.Abstraction.Sevices.Authorization;

namespace FennoVex.Core.SAL.Implementation.Sevices.RecentAddress
{
    public class LitecoinRecentAddressRestService :
        ILitecoinRecentAddressRestService,
        IRecentAddressRemoteService
    {
        private readonly IRestService _restService;
        private readonly ITokenService _tokenService;

        public LitecoinRecentAddressRestService(IRestService restService, ITokenService tokenService)
        {
            _restService = restService ?? throw new ArgumentNullException("restService");
            _tokenService = tokenService ?? throw new ArgumentNullException("tokenService");
        }

        public async Task<List<AddressDescription>> GetRecentAddresses(TransferTypes type, int count = 10)
        {
            // Placeholders fill in order: base URL, count, currency, then type. With the default
            // count the query begins ?count=10.
            var queryPattern = "{0}?count={1}&currency={2}&transferType={3}";
            var query = string.Format(queryPattern,
                Utils.MakeUrl("v1/account", "recentaddresses"),
                count,
                CurrencyCode.LTC,
                type);

            // A default CancellationToken is passed, so callers cannot cancel this request.
            return await _restService.GetRequestAsync<List<AddressDescription>>(query,
                default(System.Threading.CancellationToken), _tokenService.Token);
        }

        public async Task UpdateAddress(AddressDescription addr)
        {
            // A null address is rejected before any request is built.
            if (addr == null)
            {
                throw new ArgumentNullException("addr");
            }
            // If Utils.MakeUrl yields null, the ?? fallback hands the rest service an empty URL.
            var url = Utils.MakeUrl("v1/account", "recentaddresses") ?? "";
            await _restService.PostRequestAsync(url, addr, default(System.Threading.CancellationToken), _tokenService.Token);
        }
    }
}
