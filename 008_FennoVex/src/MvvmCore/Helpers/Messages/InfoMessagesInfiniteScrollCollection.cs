/*
 * Keeps a paged list of info message cells in step with IInfoMessagesService, on top of
 * InfiniteScrollCollectionV2. StartUpdating starts a native timer at the load interval, and each
 * tick runs UpdateAsync. Every update also refetches the unread count and raises Updated with it.
 * LoadMoreItemsAsync, UpdateAsync and MarkAllAsReadAsync each hold _itemsSemaphore for their whole
 * run, while selection changes take _accessToCollectionLocker instead. Errors are reported through
 * OnExceptionWasThrown instead of being thrown, except when UpdateAsync or MarkAllAsReadAsync is
 * called directly.
 */
using FennoVex.Core.BLL.Abstraction.Models;
using FennoVex.Core.BLL.Abstraction.Services.Messages;
using FennoVex.Core.MvvmCore.Helpers.InfiniteScrolling;
using MvvmCore.ViewModels.Messages;
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Collections.Generic;
using System.Linq;
using FennoVex.Core.AL.Abstraction;

namespace MvvmCore.Helpers.Messages
{
    public class InfoMessagesInfiniteScrollCollection : InfiniteScrollCollectionV2<InfoMessageCellViewModel>
    {
        const int UpdateDelayMls = 0;
        IInfoMessagesService _messagesService;

        INativeTimer _updateTimer;

        public event EventHandler<InfiniteScrollCollectionEventArgs> OnExceptionWasThrown;
        public event EventHandler<UpdateMessagesEventArgs> Updated;

        public InfoMessagesInfiniteScrollCollection(INativeTimer timer, IInfoMessagesService messagesService, TimeSpan loadInterval, int pageSize) : base(pageSize, loadInterval)
        {
            _updateTimer = timer ?? throw new ArgumentNullException(nameof(timer));
            _messagesService = messagesService ??
                               throw new ArgumentNullException(nameof(messagesService));
            // Initialize is async void, so the constructor does not wait for the first unread
            // count. Updated fires later, so handlers attached right after construction can still
            // receive it.
            Initialize();
        }

        async void Initialize()
        {
            // The tick handler is attached only here, once; StartUpdating and StopUpdating only
            // start and stop the timer, so restarting never adds duplicate handlers.
            _updateTimer.Tick += async (sender, e) =>
            {
                await UpdateMessagesAsync(e.CancellationToken);
            };

            await SetIsReadAllEnabledAsync();
        }

        async Task SetIsReadAllEnabledAsync()
        {
            var count = await UpdateUnreadMessagesCountAsync();
            Updated?.Invoke(this, new UpdateMessagesEventArgs(count));
        }

        async Task<int> UpdateUnreadMessagesCountAsync()
        {
            // Stays 0 if the service throws, so a failed fetch is reported through Updated as zero
            // unread messages.
            var countUnreadMessages = 0;
            try
            {
                countUnreadMessages = await _messagesService.GetUnreadMessagesCountAsync();
            }
            catch (Exception e)
            {
                OnExceptionWasThrown?.Invoke(this, new InfiniteScrollCollectionEventArgs(e));
            }

            return countUnreadMessages;
        }

        async Task UpdateMessagesAsync(CancellationToken cancellationToken)
        {
            // A tick whose token is already cancelled does nothing, and a cancellation during the
            // update is swallowed without raising OnExceptionWasThrown.
            if (cancellationToken.IsCancellationRequested)
            {
                return;
            }

            try
            {
                await UpdateAsync(cancellationToken);
            }
            catch (OperationCanceledException)
            {

            }
            catch (Exception e)
            {
                OnExceptionWasThrown?.Invoke(this, new InfiniteScrollCollectionEventArgs(e));
            }
        }

        protected override void UpdateItem(InfoMessageCellViewModel oldItem, InfoMessageCellViewModel newItem)
        {
            // Only Message is copied, so the existing cell object, including its selection state,
            // survives a refresh.
            oldItem.Message = newItem.Message;
        }

        protected override async Task<IEnumerable<InfoMessageCellViewModel>> GetSourceItemsAsync(int skip, int pageSize, CancellationToken ct)
        {
            var result = await _messagesService.GetMessagesAsync(skip, pageSize, ct);

            // A null result from the service is passed on as null; each new cell is given
            // RefreshItem as its callback.
            return result?.Select(msg => new InfoMessageCellViewModel(RefreshItem)
            {
                Message = msg
            }).ToList();
        }

        public void SelectItemMessage(InfoMessageCellViewModel message)
        {
            lock (_accessToCollectionLocker)
            {
                // ToList forces the lazy Select to run so that its assignments take effect, which
                // deselects every other selected cell.
                Items.Where(msg => !msg.Equals(message) && msg.IsSelected).Select(msg => msg.IsSelected = false).ToList();

                // Toggles the chosen cell, so tapping a message that is already selected leaves no
                // message selected.
                if (message.IsSelected)
                {
                    message.IsSelected = false;
                }
                else
                {
                    message.IsSelected = true;
                }
            }

            // Runs after the lock is released.
            ForceRefresh();
        }

        public void StartUpdating()
        {
            _updateTimer.Start(_loadInterval, UpdateDelayMls);
        }

        public void StopUpdating()
        {
            _updateTimer.Stop();
        }

        public override async Task LoadMoreItemsAsync(CancellationToken ct = default(CancellationToken))
        {
            // IsLoading is raised only after the semaphore is acquired, and lowered before it is
            // released, so a waiting call does not touch the flag while another call runs.
            await _itemsSemaphore.WaitAsync();
            IsLoading = true;

            try
            {
                await base.LoadMoreItemsAsync(ct);
            }
            catch (Exception e)
            {
                OnExceptionWasThrown?.Invoke(this, new InfiniteScrollCollectionEventArgs(e));
            }
            finally
            {
                IsLoading = false;
                _itemsSemaphore.Release();
            }
        }

        public override async Task<bool> UpdateAsync(CancellationToken ct)
        {
            await _itemsSemaphore.WaitAsync();
            IsLoading = true;

            try
            {
                await base.UpdateAsync(ct);
                // Refreshes the unread count inside the same semaphore hold, after the items are
                // updated.
                await SetIsReadAllEnabledAsync();
            }
            finally
            {
                IsLoading = false;
                _itemsSemaphore.Release();
            }

            // Returns true whenever no exception escapes; the result of base.UpdateAsync is
            // discarded.
            return true;
        }

        public async Task MarkAllAsReadAsync()
        {
            await _itemsSemaphore.WaitAsync();
            IsLoading = true;

            try
            {
                await _messagesService.MarkAllAsReadAsync();
                // Local cells are marked read only after the service call succeeds, and ToList
                // makes the lazy Select run. A failure propagates to the caller and leaves the
                // cells unchanged.
                Items.Select(msg => msg.IsRead = true).ToList();

                ForceRefresh();
            }
            finally
            {
                IsLoading = false;
                _itemsSemaphore.Release();
            }
        }
    }

    /// <summary>
    /// Payload for Updated, holding the unread count, which is 0 when fetching it failed.
    /// </summary>
    public class UpdateMessagesEventArgs
    {
        public UpdateMessagesEventArgs(int countUnreadMessages)
        {
            CountUnreadMessages = countUnreadMessages;
        }

        public int CountUnreadMessages { get; }
    }
}
