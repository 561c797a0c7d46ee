/*
 * Asks the remote service whether a user exists for an email or phone value and keeps the latest
 * answer, together with the queried value, in LastResult. Refresh clears it.
 */
using FennoVex.Core.BLL.Abstraction.Services;
using FennoVex.Core.SAL.Abstraction.Sevices;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace FennoVex.Core.BLL.Implementation.Services
{
    public class UserExistenceChecker : IUserExistenceChecker
	{
        private readonly IUserExistenceRemoteService _userExistenceRemoteService;
		public UserExistenceChecker(IUserExistenceRemoteService userExistenceRemoteService)
		{
            _userExistenceRemoteService = userExistenceRemoteService ?? throw new ArgumentNullException(nameof(userExistenceRemoteService));
        }
		public async Task<bool> CheckByEmailOrPhoneAsync(string email, ApiShared.TransferTypes type, CancellationToken cancellationToken)
		{
			// A null or empty value throws before any remote call, and LastResult stays unchanged.
			if (String.IsNullOrEmpty(email))
				throw new ArgumentNullException("email");
            var ifexistsonserver = await _userExistenceRemoteService.CheckByEmailOrPhone(email, type, cancellationToken);
            
            // LastResult is set only after the remote call succeeds, so a failed call leaves the
            // previous result in place.
            LastResult = new UserExistanceCheckResult(ifexistsonserver, email);

            return ifexistsonserver;
        }

		public void  Refresh()
		{
			// After this call, LastResult is null until the next successful check.
			LastResult = null;
		}
		public UserExistanceCheckResult LastResult { get; private set; }
	}
}
