/*
 * Base class for push-token refreshers. Subclasses supply the token fetch and the deactivation,
 * and RefreshAsync sends any non-blank token through the IUserService taken from the MvvmCross
 * container.
 */
using System;
using FennoVex.Core.BLL.Abstraction;
using MvvmCross.Platform;
using System.Threading.Tasks;

namespace FennoVex.Core.BLL.Abstraction.Services.FCM
{
    public abstract class BaseTokenRefresher
    {
        /// <summary>
        /// The service is resolved on every call, so IUserService must be registered before the
        /// first send.
        /// </summary>
        private IUserService ResolveUserServiceFromIoc() => Mvx.Resolve<IUserService>();
        protected async Task SendTokenToServerAsync(string token)
        {
            await this.ResolveUserServiceFromIoc()
                .SendPushNotificationToken(token);
        }

        public abstract Task DeactivateFCMTokenAsync();

        public abstract Task<string> GetFCMTokenAsync();

        public virtual async Task RefreshAsync()
        {
            string token = await GetFCMTokenAsync();

            if (!string.IsNullOrWhiteSpace(token))
            {
                await SendTokenToServerAsync(token);
            }
        }
    }
}
