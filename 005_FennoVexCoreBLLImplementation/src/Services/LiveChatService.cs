/*
 * Exposes the live chat URL by reading it from the injected provider on each access, so any change
 * in the provider shows up on the next read.
 */
using FennoVex.Core.BLL.Abstraction.Services;
using FennoVex.Core.SAL.Abstraction.Sevices;
using System;

namespace FennoVex.Core.BLL.Implementation.Services
{
    public class LiveChatService : ILiveChatURLService
    {
        private ILiveChatUrlProvider _liveChatUrlProvider;

        public LiveChatService(ILiveChatUrlProvider liveChatUrlProvider)
        {
            _liveChatUrlProvider = liveChatUrlProvider ?? throw new ArgumentNullException(nameof(liveChatUrlProvider));
        }

        public string UrlString => _liveChatUrlProvider.UrlString;
    }
}
