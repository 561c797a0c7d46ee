/*
 * Exposes info messages to the business layer by delegating to a remote messages service. It
 * offers paged retrieval with DTOs mapped to InfoMessage models, an unread count, and marking
 * messages as read either one by one or all at once.
 */
using FennoVex.Core.Common;
using FennoVex.Core.BLL.Abstraction.Models;
using FennoVex.Core.BLL.Abstraction.Services.Messages;
using FennoVex.Core.SAL.Abstraction.Dto;
using FennoVex.Core.SAL.Abstraction.Sevices;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace FennoVex.Core.BLL.Implementation.Services.Messages
{
    public class InfoMessagesService : IInfoMessagesService
    {
        private IInfoMessagesRemoteService _messagesRemoteService;
        private IMapper<InfoMessageDto, InfoMessage> _messageMapper;

        public InfoMessagesService(IInfoMessagesRemoteService messagesRemoteService, IMapper<InfoMessageDto, InfoMessage> messageMapper)
        {
            _messagesRemoteService = messagesRemoteService ?? throw new ArgumentNullException(nameof(messagesRemoteService));
            _messageMapper = messageMapper ?? throw new ArgumentNullException(nameof(messageMapper));
        }

        /// <summary>
        /// Mapping is deferred because Select returns a lazy sequence. Each DTO is mapped when the
        /// result is enumerated, and again on every later enumeration. skip and take are passed
        /// through without checks.
        /// </summary>
        public async Task<IEnumerable<InfoMessage>> GetMessagesAsync(int skip, int take, CancellationToken ct) 
            => (await _messagesRemoteService.GetMessagesAsync(skip, take, ct))
                .Select(dto => _messageMapper.ToModel(dto));

        public async Task<int> GetUnreadMessagesCountAsync(CancellationToken ct)
            => await _messagesRemoteService.GetUnreadMessagesCountAsync(ct);

        /// <summary>
        /// Sends an empty id list with the last argument true. MarkAsReadAsync below sends one id
        /// with false, so that flag is what separates the two cases.
        /// </summary>
        public async Task MarkAllAsReadAsync(CancellationToken ct)
            => await _messagesRemoteService.MarkAsReadAsync(new string[0], ct, true);

        public async Task MarkAsReadAsync(string messageId, CancellationToken ct)
        {
            // Whitespace-only ids are rejected too, with a plain Exception rather than an
            // ArgumentException, before any remote call is made.
            if (string.IsNullOrWhiteSpace(messageId))
                throw new Exception("messageId can't be null or empty");

            await _messagesRemoteService.MarkAsReadAsync(new string[] { messageId }, ct, false);
        }
    }
}
