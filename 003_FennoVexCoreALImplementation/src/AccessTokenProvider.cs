/*
 * Keeps the session token and the user id in secure storage under fixed keys, and builds a bearer
 * authorization header from the token. Both getters treat an entry that storage cannot decode the
 * same way. The error is reported, the entry is deleted and the key is read again. The caller then
 * gets whatever storage returns for the now-missing key instead of an exception.
 */
using System;
using FennoVex.Core.AL.Abstraction;
using FennoVex.Core.AL.Abstraction.ReportService;

namespace FennoVex.Core.AL.Implementation
{
    public class AccessTokenProvider : IAccessTokenProvider, IAuthHeaderProvider
    {
        private ISecureStorageService _storageService;
        private IErrorTracker _reportService;
        private const string SessTokenKey = "sessToken";
        private const string UserIdKey = "userid";

        public AccessTokenProvider(ISecureStorageService secureStorageService, IErrorTracker reportService)
		{
			_storageService = secureStorageService ?? throw new ArgumentNullException(nameof(secureStorageService));
            _reportService = reportService ?? throw new ArgumentNullException(nameof(reportService));
        }

        public string AccessToken
        {
            get {
                try
                {
                    return _storageService.Get(SessTokenKey);
                } 
                catch(SecureStorageDecodeException e)
                {
                    _reportService.RegisterException(e);
                    _storageService.Remove(SessTokenKey);
                    return _storageService.Get(SessTokenKey);
                }
            }
            set => _storageService.Set(SessTokenKey, value);
        }

        public string UserId
        {
            get {
                try
                {
                    return _storageService.Get(UserIdKey);
                }
                catch(SecureStorageDecodeException e)
                {
                    _reportService.RegisterException(e);
                    _storageService.Remove(UserIdKey);
                    return _storageService.Get(UserIdKey);
                }
            }
            set => _storageService.Set(UserIdKey, value);
        }

        /// <summary>
        /// Reads AccessToken on every call, so the decode recovery applies here too; a token of abc
        /// gives "Bearer abc".
        /// </summary>
        public string AuthHeader => "Bearer " + AccessToken;
    }
}
