/*
 * Screen model for a list of info messages. Init builds the paged collection and loads its first
 * page; when given a message key, it also scrolls to that message and opens it. Collection events
 * drive the view state: loading maps to IsRefreshingTail, errors go to ExceptionHandle, and unread
 * counts toggle IsReadAllEnabled. Commands mark all messages as read, select a message and load
 * the next page, while background hooks start and stop the collection's updating. Init and
 * ReleaseResources share initalizationSemaphore, so a release waits for a running initialization.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using FennoVex.Core.BLL.Abstraction.Models;
using FennoVex.Core.BLL.Abstraction.Services.Messages;
using MvvmCore.Helpers.Messages;
using MvvmCore.ViewModels.Messages;
using MvvmCross.Core.ViewModels;
using Constants = FennoVex.Core.Common.Constants;

namespace FennoVex.Core.MvvmCore.Messages
{
    public class InfoMessagesViewModel : BaseViewModel
    {
        private readonly IInfoMessagesService _messagesService;
        private readonly FennoVex.Core.AL.Abstraction.INativeTimer _updateMessagesTimer;
        private IMvxCommand _markAllAsReadCommand;
        private IMvxAsyncCommand _selectMessageCommand;
        private IMvxAsyncCommand _refreshTailCommand;
        private bool _isReadAllEnabled;
        private bool _isRefreshingTail;
        /// <summary>
        /// True only while InitMessages runs the first page load; an error event clears it early.
        /// </summary>
        private bool _isLoadMoreFromInitialize;
        /// <summary>
        /// Текущий список сообщений.
        /// </summary>
        private InfoMessagesInfiniteScrollCollection _infoMessages;

        /// <summary>
        /// Событие для прокрутки к заданному сообщению.
        /// </summary>
        public event EventHandler<ScrollToNotificationEventArgs> ScrollToPressedNotification;

        /// <summary>
        /// Throws ArgumentNullException when the service or the timer is null.
        /// </summary>
        public InfoMessagesViewModel(ConstructorParameters baseParameters,
            IInfoMessagesService messagesService,
            FennoVex.Core.AL.Abstraction.INativeTimer updateMessagesTimer) : base(baseParameters)
        {
            _messagesService = messagesService ?? throw new ArgumentNullException(nameof(messagesService));
            _updateMessagesTimer = updateMessagesTimer ?? throw new ArgumentNullException(nameof(updateMessagesTimer));
        }

        /// <summary>
        /// Загрузка списка сообщений.
        /// </summary>
        public async Task Init(string messageKey)
        {
            // Same semaphore that ReleaseResources takes, so resources are never released in the
            // middle of initialization.
            await initalizationSemaphore.WaitAsync();
            try
            {
                // Messages load first so that HandleNotificationClickAsync can find the key among
                // them.
                await InitMessages();
                if (!string.IsNullOrEmpty(messageKey))
                    await HandleNotificationClickAsync(messageKey);
            }
            finally
            {
                initalizationSemaphore.Release();
            }
        }

        /// <summary>
        /// Инициализировать веб-сервис для получения сообщений. Установка
        /// таймера обновления.
        /// </summary>
        private async Task InitMessages()
        {
            IsLoading = true;
            InfoMessages = new InfoMessagesInfiniteScrollCollection(
                _updateMessagesTimer,
                _messagesService,
                _settingsService.InfoMessagesCollectionUpdateInterval,
                30);
            // Handlers are attached before the first load, so the events raised during that load
            // are already handled.
            InfoMessages.LoadingChanged += (bool isLoading) =>
            {
                IsRefreshingTail = isLoading;
            };
            InfoMessages.OnExceptionWasThrown += (object sender, InfiniteScrollCollectionEventArgs e) =>
            {
                ExceptionHandle(e.Error);
                _isLoadMoreFromInitialize = false;
            };
            InfoMessages.Updated += (sender, e) =>
            {
                SetIsReadAllEnabled(e.CountUnreadMessages);
            };
            try
            {
                _isLoadMoreFromInitialize = true;
                await InfoMessages.LoadMoreItemsAsync(default(CancellationToken));
            }
            finally
            {
                IsLoading = false;
                _isLoadMoreFromInitialize = false;
            }
        }

        private void SetIsReadAllEnabled(int countUnreadMessages)
        {
            // Example: 3 unread messages enable the command, while 0 disables it.
            IsReadAllEnabled = countUnreadMessages > 0;
        }

        /// <summary>
        /// Обработчик нажатия на сообщение из пуш-уведомления.
        /// </summary>
        private async Task HandleNotificationClickAsync(string messageKey)
        {
            try
            {
                IsLoading = true;
                // Searches only the loaded items, so a key beyond the loaded pages is not found
                // and nothing happens.
                var message = InfoMessages.FirstOrDefault(msg => msg.Message.MessageKey.Equals(messageKey));
                if (message != null)
                {
                    // Index in the current list, which the view uses to scroll there before the
                    // message is opened.
                    var args = new ScrollToNotificationEventArgs(InfoMessages.IndexOf(message));
                    ScrollToPressedNotification?.Invoke(this, args);
                    await SelectMessageAsync(message);
                }
            }
            finally
            {
                IsLoading = false;
            }
        }

        /// <summary>
        /// Declared async void because MvxCommand takes a plain Action, so every exception has to
        /// be caught here, with no caller to receive it.
        /// </summary>
        private async void MarkAllAsRead()
        {
            try
            {
                IsLoading = true;
                // Disabled before the call so it cannot be pressed twice, and turned back on only
                // when the call fails.
                IsReadAllEnabled = false;
                await InfoMessages.MarkAllAsReadAsync();
            }
            catch (Exception e)
            {
                IsReadAllEnabled = true;
                ExceptionHandle(e, true);
            }
            finally
            {
                IsLoading = false;
            }
        }

        /// <summary>
        /// Пользователь нажал на сообщение в списке.
        /// </summary>
        private async Task SelectMessageAsync(InfoMessageCellViewModel message)
        {
            try
            {
                InfoMessages.SelectItemMessage(message);
                // Not awaited; a failure reaches ExceptionHandle through the OnlyOnFaulted
                // continuation, where task.Exception is an AggregateException.
                if (!message.IsRead)
                    _messagesService.MarkAsReadAsync(message.Message.MessageKey)
                        .ContinueWith((task) => ExceptionHandle(task.Exception),
                        System.Threading.Tasks.TaskContinuationOptions.OnlyOnFaulted);
            }
            catch (Exception e)
            {
                ExceptionHandle(e);
            }
        }
        
        private async Task DoRefreshTailAsync()
        {
            await InfoMessages.LoadMoreItemsAsync(default(CancellationToken));
        }

        /// <summary>
        /// Created on first read and reused afterwards.
        /// </summary>
        public IMvxCommand MarkAllAsReadCommand =>
            _markAllAsReadCommand = _markAllAsReadCommand ?? new MvxCommand(MarkAllAsRead);

        public IMvxAsyncCommand SelectMessageCommand =>
            _selectMessageCommand = _selectMessageCommand ??
                new MvxAsyncCommand<InfoMessageCellViewModel>(SelectMessageAsync);
        
        public bool IsReadAllEnabled
        {
            get { return _isReadAllEnabled; }
            set
            {
                _isReadAllEnabled = value;
                RaisePropertyChanged(() => IsReadAllEnabled);
            }
        }

        public bool IsRefreshingTail
        {
            get { return _isRefreshingTail; }
            set
            {
                _isRefreshingTail = value;
                RaisePropertyChanged(() => IsRefreshingTail);
                // Also raised for IsNotRefreshingTail, which is computed from this value and has
                // no setter.
                RaisePropertyChanged(() => IsNotRefreshingTail);
            }
        }

        public bool IsNotRefreshingTail
        {
            get { return !IsRefreshingTail; }
        }

        public InfoMessagesInfiniteScrollCollection InfoMessages
        {
            get { return _infoMessages; }
            set
            {
                // Each Init assigns a new collection, and this change event lets views bind to it.
                _infoMessages = value;
                RaisePropertyChanged(() => InfoMessages);
            }
        }

        /// <summary>
        /// Needs Init to have run first, because InfoMessages is null until then.
        /// </summary>
        public void OnReturnedFromBackground()
        {
            InfoMessages.StartUpdating();
        }

        public void OnMovedToBackground()
        {
            InfoMessages.StopUpdating();
        }

        /// <summary>
        /// Runs DoRefreshTailAsync, which pages forward from the current count.
        /// </summary>
        public ICommand RefreshTailCommand =>
            _refreshTailCommand ??
                new MvxAsyncCommand(DoRefreshTailAsync);

        /// <summary>
        /// An async void override that waits for any running Init before calling the base release.
        /// </summary>
        public override async void ReleaseResources()
        {
            await initalizationSemaphore.WaitAsync();
            try
            {
                base.ReleaseResources();
            }
            finally
            {
                initalizationSemaphore.Release();
            }
        }
    }
}
