/*
 * Polls the unread info-message count on a timer and publishes each result through the Retrieved
 * event. The constructor attaches one Tick handler to the injected timer. After that, Start runs
 * the timer at the interval read from settings, and Stop halts it. Each tick asks the messages
 * service for the count. It then raises Retrieved with that count or with the caught exception. A
 * cancelled request is swallowed rather than reported as an error.
 */
using FennoVex.Core.BLL.Abstraction.Models;
using FennoVex.Core.BLL.Abstraction.Services;
using FennoVex.Core.BLL.Abstraction.Services.Messages;
using FennoVex.Core.AL.Abstraction;
using System;

namespace FennoVex.Core.BLL.Implementation.Services.Messages
{
    public class InfoMessagesDataRetriever : IInfoMessagesDataRetriever
    {
        const int UpdateDelayMls = 0;

        readonly INativeTimer _updateMessagesTimer;
        readonly IInfoMessagesService _messagesService;
        readonly ISettingsService _settingsService;

        public event EventHandler<InfoMessagesDataEventArgs> Retrieved;


        public InfoMessagesDataRetriever(INativeTimer updateMessagesTimer,
            IInfoMessagesService messagesService,
            ISettingsService settingsService)
        {
            _updateMessagesTimer = updateMessagesTimer ?? throw new ArgumentNullException(nameof(updateMessagesTimer));
            _messagesService = messagesService ?? throw new ArgumentNullException(nameof(messagesService));
            _settingsService = settingsService ?? throw new ArgumentNullException(nameof(settingsService));

            Initialize();
        }


        void Initialize()
        {
            // Subscribed once, from the constructor, so calling Start again does not add a second
            // handler.
            _updateMessagesTimer.Tick += async (sender, e) =>
            {
                // A tick that is already cancelled ends here and raises no event.
                if (e.CancellationToken.IsCancellationRequested)
                {
                    return;
                }

                // These defaults are what subscribers get when the request is cancelled
                // mid-flight: a count of 0 and a null error.
                Exception error = null;
                var unreadMessagesCount = 0;

                try
                {
                    unreadMessagesCount = await _messagesService.GetUnreadMessagesCountAsync(e.CancellationToken);
                }
                catch (OperationCanceledException) { }
                catch (Exception ex)
                {
                    error = ex;
                }

                // Raised after every tick that was not cancelled up front, including failed ones,
                // so a count of 0 means nothing until Error is checked.
                Retrieved?.Invoke(this, new InfoMessagesDataEventArgs(unreadMessagesCount, error));
            };
        }

        public void Start()
        {
            _updateMessagesTimer.Start(_settingsService.InfoMessagesDataUpdateInterval, UpdateDelayMls);
        }

        public void Stop()
        {
            _updateMessagesTimer.Stop();
        }
    }
}
