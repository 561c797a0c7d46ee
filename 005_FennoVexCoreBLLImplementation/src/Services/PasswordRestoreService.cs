/*
 * Sends the forgot-password request for an e-mail address through the REST service.
 */
using System;
using System.Threading.Tasks;
using FennoVex.ApiShared;
using FennoVex.Core.AL.Abstraction;
using FennoVex.Core.BLL.Abstraction;
using FennoVex.Core.SAL.Abstraction.Exceptions;
using FennoVex.Core.SAL.Abstraction.Rest;

namespace FennoVex.Core.BLL.Implementation.Services
{
    /// <summary>
    /// Asks the server to send a password reset mail; an unknown e-mail ends in
    /// NoSuchUserException.
    /// </summary>
    public class PasswordRestoreService : IPasswordRestoreService
    {
        private readonly IRestService _restService;

        public PasswordRestoreService(IRestService restService)
        {
            _restService = restService ?? throw new ArgumentNullException(nameof(restService));
        }

        public async Task RestorePassword(string email)
        {
            var url = $"{Utils.MakeUrl(FxApi1.User, FxApi1.ForgotPassword)}?email={Uri.EscapeDataString(email)}";
            try
            {
                // The POST has no body; default gives no cancellation token.
                await _restService.PostRequestAsync(url, null, default);
            }
            catch (ForgotPasswordUserNotFoundException e)
            {
                // The REST layer's exception becomes the service's NoSuchUserException with the
                // same message; any other failure passes through unchanged.
                throw new NoSuchUserException(e.Message);
            }
        }
    }
}
