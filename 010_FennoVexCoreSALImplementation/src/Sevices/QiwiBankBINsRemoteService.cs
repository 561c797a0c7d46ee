/*
 * Fetches the list of bank BIN numbers as strings with an authenticated GET request.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

using FennoVex.Core.SAL.Abstraction.Rest;
using FennoVex.Core.AL.Abstraction;
using FennoVex.Core.SAL.Abstraction.Sevices;
using FennoVex.Core.SAL.Abstraction.Sevices.Authorization;

namespace FennoVex.Core.SAL.Implementation.Sevices
{
    public class QiwiBankBINsRemoteService : IBankBINsRemoteService
    {
        // Private fields
        // ============================================================================================================
        private IRestService _restService;
        private ITokenService _tokenService;

        // Lifespan
        // ============================================================================================================
        public QiwiBankBINsRemoteService(IRestService restService, ITokenService tokenService)
        {
            _restService = restService ?? throw new ArgumentNullException(nameof(restService));
            _tokenService = tokenService ?? throw new ArgumentNullException(nameof(tokenService));
        }

        // Public methods
        // ============================================================================================================
        public async Task<string[]> RetrieveBankBINsAsync()
        {
            // "/list" is appended to the MakeUrl result; string concatenation treats a null result
            // as empty, which leaves just "/list".
            string requestUrl        = Utils.MakeUrl("v1/bank", "binNumber") + "/list";
            // Passing default(CancellationToken) means the request cannot be cancelled, and
            // whatever token _tokenService holds at call time is sent.
            return await _restService.GetRequestAsync<string[]>(requestUrl, default(CancellationToken), 
                                                                _tokenService.Token);
        }

    }
}
