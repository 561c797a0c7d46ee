/*
 * Handles referral codes and invitations by forwarding calls to the referral remote service.
 * FetchReferralCodeAsync downloads a code and writes it to secure storage under a fixed key.
 * ReferralCode reads that key back, so it reflects whatever was last stored there, such as by a
 * previous fetch. CheckCodeAsync and SendInvitationAsync reject null or empty input, then pass
 * straight through.
 */
using MvvmCross.Platform.Core;
using MvvmCross.Plugins.Messenger;
using FennoVex.Core.BLL.Abstraction;
using FennoVex.Core.BLL.Abstraction.Models;
using FennoVex.Core.AL.Abstraction;
using System;
using System.Threading.Tasks;
using FennoVex.Core.SAL.Abstraction.Sevices;

namespace FennoVex.Core.BLL.Implementation
{
    public class ReferralService : BaseService, IReferralService
    {
        private readonly IReferralRemoteService _referralRemoteService;
        private readonly ISecureStorageWrapper _securedStorageWrapper;

        /// <summary>
        /// Key shared by the fetch and the ReferralCode getter; changing it leaves codes already
        /// stored under the old key unread.
        /// </summary>
        private const string ReferralCodeKey = "RS_ReferralCode";

        public ReferralService(IMvxMessenger mvxMessenger, IReferralRemoteService referralRemoteService, ISecureStorageWrapper secureStorageWrapper, IBuildConfiguration buildConfiguration) : base(mvxMessenger, buildConfiguration)
        {
            _referralRemoteService = referralRemoteService ?? throw new ArgumentNullException(nameof(referralRemoteService));
            _securedStorageWrapper = secureStorageWrapper ?? throw new ArgumentNullException(nameof(secureStorageWrapper));
        }

        public async Task FetchReferralCodeAsync()
        {
            var referralCode = await _referralRemoteService.GetReferralCodeAsync();

            // Whatever the remote returns, including null, is written without checks.
            _securedStorageWrapper.Set(ReferralCodeKey, referralCode);
        }

        public string ReferralCode => _securedStorageWrapper.Get<string>(ReferralCodeKey);

        public Task CheckCodeAsync(string code)
        {
            // Empty strings also raise ArgumentNullException, and the throw happens synchronously,
            // before any Task is returned; SendInvitationAsync behaves the same.
            if (string.IsNullOrEmpty(code))
            {
                throw new ArgumentNullException(nameof(code));
            }

            return _referralRemoteService.CheckCodeAsync(code);
        }

        public Task SendInvitationAsync(string email)
        {
            if (string.IsNullOrEmpty(email))
            {
                throw new ArgumentNullException(nameof(email));
            }

            return _referralRemoteService.SendInvitationAsync(email);
        }
    }
}
