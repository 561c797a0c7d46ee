/*
 * Passes phone verification requests straight through to the remote verification service. Both
 * methods return the remote task without awaiting it, so any failure surfaces to whoever awaits
 * the returned task. No cancellation token is taken.
 */
using FennoVex.Core.BLL.Abstraction.Services.Verification;
using FennoVex.Core.SAL.Abstraction.Sevices.Verification;
using System;
using System.Threading.Tasks;

namespace FennoVex.Core.BLL.Implementation.Services.Vefirication
{
    public class VerificationService : IVerificationService
    {
        private readonly IVerificationRemoteService _verificationRemoteService;

        public VerificationService(IVerificationRemoteService verificationPhoneRemoteService)
        {
            _verificationRemoteService = verificationPhoneRemoteService ?? throw new ArgumentNullException(nameof(verificationPhoneRemoteService));
        }

        public Task SendCodeAsync(string phoneNumber)
        {
            return _verificationRemoteService.SendCodeAsync(phoneNumber);
        }

        /// <summary>
        /// The returned Task carries no result value, so the outcome shows only in how the remote
        /// task completes.
        /// </summary>
        public Task VerifyCodeAsync(string phoneNumber, string code)
        {
            return _verificationRemoteService.VerifyCodeAsync(phoneNumber, code);
        }
    }
}
