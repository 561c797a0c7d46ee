/*
 * Client for notification messages on the Mailer server, whose base address comes from the
 * settings provider held by BaseRemoteService. Pages of raw MessageInfo are fetched and mapped to
 * InfoMessageDto, while the unread-count and mark-as-read calls go to sibling endpoints. Every
 * request carries the token read from the token service at call time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using FennoVex.Core.AL.Abstraction;
using FennoVex.Core.Common;
using FennoVex.ApiShared.DTO;
using FennoVex.Core.SAL.Abstraction.Dto;
using FennoVex.Core.SAL.Abstraction.Sevices;
using FennoVex.Core.SAL.Abstraction.Exceptions;
using FennoVex.Core.SAL.Abstraction.Rest;
using FennoVex.Core.SAL.Abstraction.Sevices.Authorization;
using FennoVex.Core.SAL.Implementation.Sevices.Reserve;

namespace FennoVex.Core.SAL.Implementation.Sevices.Messages
{
    public class InfoMessagesRemoteService : BaseRemoteService, IInfoMessagesRemoteService
    {
        private readonly IMapper<MessageInfo, InfoMessageDto> _infoMessageDtoMapper;
        public InfoMessagesRemoteService(
            IRestService restService,
            ITokenService tokenService,
            IMapper<MessageInfo, InfoMessageDto> infoMessageDtoMapper,
            IBuildConfiguration buildConfiguration,
            ISettingsProvider settingsProvider) : 
            base(restService, tokenService, buildConfiguration, settingsProvider)
        {
            _infoMessageDtoMapper = infoMessageDtoMapper ?? throw new ArgumentNullException(nameof(infoMessageDtoMapper));
            
        }

        /// <summary>
        /// Returns list of notifications.
        /// </summary>
        public async Task<IEnumerable<InfoMessageDto>> GetMessagesAsync(int skip, int take, CancellationToken ct)
        {
            var messages = await GetNotificationMessagesAsync(skip, take, ct);

            // Select is lazy, so the mapper runs each time the caller enumerates the result, not
            // before this task completes. Mapper errors therefore surface during the caller's
            // enumeration.
            return messages.Select(_infoMessageDtoMapper.Map);
        }
        

        /// <summary>
        /// Returns count of unread notifications.
        /// </summary>
        public async Task<int> GetUnreadMessagesCountAsync(CancellationToken ct)
        {
            var url = _settingsProvider.ServersAdresses.Mailer + "/v1/notifications/messages/unreadMessageCount";
            var tooken = _tokenService.Token;
            // Of the methods here, only this one checks the token first. A null, empty or
            // whitespace token throws EmptyAuthTokenException before any request is made.
            if (string.IsNullOrWhiteSpace(tooken))
                throw new EmptyAuthTokenException();

            return await _restService.GetRequestAsync<int>(url, ct, tooken);
        }

        /// <summary>
        /// Marks messages as read.
        /// </summary>
        public async Task MarkAsReadAsync(string[] messageIds, CancellationToken ct, bool setAllAsRead = false)
        {
            // An empty id array is accepted only when setAllAsRead is true. A null array throws
            // NullReferenceException here whatever the flag.
            if (messageIds.Length == 0 && !setAllAsRead) throw new ArgumentException("messageIds can't be empty");

            // The constant segments form /v1/notifications/messages/setAsRead. The flag goes in
            // the query as True or False, and the ids go in the request body.
            var url = $"{_settingsProvider.ServersAdresses.Mailer}/{"v1/notifications"}/{"messages"}/{"setAsRead"}?setAllAsRead={setAllAsRead}";
            await _restService.PostRequestAsync(url, messageIds, ct, _tokenService.Token);
        }

        /// <summary>
        /// One page of the user's messages from the Mailer server.
        /// </summary>
        private Task<IEnumerable<MessageInfo>> GetNotificationMessagesAsync(int skip, int take, CancellationToken ct)
        {
            // skip and take go into the query unchecked, so skip 20 and take 10 give
            // ...messages?skip=20&take=10.
            var url = $"{_settingsProvider.ServersAdresses.Mailer}/v1/notifications/messages?skip={skip}&take={take}";
            return _restService.GetRequestAsync<IEnumerable<MessageInfo>>(url, ct, _tokenService.Token);
        }
        
    }
}
