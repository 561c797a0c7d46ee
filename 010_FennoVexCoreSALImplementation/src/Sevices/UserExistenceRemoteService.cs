/*
 * Asks the server whether an email or phone value is unique for a given transfer type, using an
 * authenticated POST that returns a bool.
 */
using FennoVex.ApiShared;
using FennoVex.Core.AL.Abstraction;
using FennoVex.Core.SAL.Abstraction.Rest;
using FennoVex.Core.SAL.Abstraction.Sevices;
using FennoVex.Core.SAL.Abstraction.Sevices.Authorization;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace FennoVex.Core.SAL.Implementation.Sevices
{
    public class UserExistenceRemoteService : IUserExistenceRemoteService
    {
        // Private fields
        // ============================================================================================================
        private readonly IRestService _restService;
        private readonly ITokenService _tokenService;

        // Lifespan
        // ============================================================================================================
        public UserExistenceRemoteService(IRestService restService, ITokenService tokenService)
        {
            _restService = restService ?? throw new ArgumentNullException(nameof(restService));
            _tokenService = tokenService ?? throw new ArgumentNullException(nameof(tokenService));
        }

        // Public methods
        // ============================================================================================================
        public Task<bool> CheckByEmailOrPhone(string email, TransferTypes type, CancellationToken cancellationToken)
        {
            // The method is not async, so a null or empty value throws ArgumentNullException
            // synchronously rather than faulting the returned task.
            if (string.IsNullOrEmpty(email))
            {
                throw new ArgumentNullException(nameof(email));
            }

            return _restService.PostRequestAsync<bool>(
                $"{Utils.MakeUrl("v1/user", "emailOrPhoneUnique")}?data={Uri.EscapeDataString(email)}&type={(int)type}",
                 null,
                 cancellationToken,
                _tokenService.Token);
        }
    }
}
