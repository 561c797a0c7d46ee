/*
 * Abstract base for paged observable lists, where subclasses supply the page fetch and the way a
 * fresh copy updates an existing item. LoadMoreItemsAsync appends the page that starts at the
 * current Count. UpdateAsync refetches the loaded range, updates Equal items and puts new ones on
 * top. Both methods end with a Reset notification. Fetches run outside the lock and list edits
 * inside _accessToCollectionLocker, so two calls may fetch at the same time but never edit at the
 * same time. Errors other than cancellation propagate to the caller, and neither method sets
 * IsLoading.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using MvvmCross.Core.ViewModels;

namespace FennoVex.Core.MvvmCore.Helpers.InfiniteScrolling
{
    public abstract class InfiniteScrollCollectionV2<T> : MvxObservableCollection<T>, IItemsLoader
    {
        /// <summary>
        /// Количество элементов, запрашиваемое за раз.
        /// </summary>
        private readonly int _pageSize;

        /// <summary>
        /// Состояние загрузки.
        /// </summary>
        private bool _isLoading;

        /// <summary>
        /// Дата последней загрузки всей коллекции.
        /// </summary>
        private DateTime? _lastEntireCollectionLoadDateTime;

        /// <summary>
        /// Интервал, в котором происходит загрузка всей коллекции.
        /// </summary>
        protected readonly TimeSpan _loadInterval;

        // для обновления всей строки, используется в InfoMessagesViewModel
        public delegate void IsLoadingChanged(bool isLoading);

        public event IsLoadingChanged LoadingChanged;

        public void RefreshItem(T oldItem, T newItem)
        {
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Replace, newItem, oldItem));
        }

        /// <summary>
        /// Локер для коллекции.
        /// </summary>
        protected readonly object _accessToCollectionLocker = new object();

        /// <summary>
        /// Семафор элементов коллекции.
        /// </summary>
        protected SemaphoreSlim _itemsSemaphore = new SemaphoreSlim(1, 1);

        /// <summary>
        /// Called with (Count, pageSize) to page forward, and with (0, Count) or (0, 1) to refresh.
        /// </summary>
        protected abstract Task<IEnumerable<T>> GetSourceItemsAsync(int skip, int pageSize, CancellationToken ct);

        /// <summary>
        /// Called inside the collection lock with the item already in the list and its fresh copy.
        /// </summary>
        protected abstract void UpdateItem(T oldItem, T newItem);

        protected InfiniteScrollCollectionV2(int pageSize, TimeSpan loadInterval)
        {
            _pageSize = pageSize;
            _isLoading = false;
            _lastEntireCollectionLoadDateTime = null;
            _loadInterval = loadInterval;
        }
        public bool IsLoading
        {
            get
            {
                return _isLoading;
            }
            set
            {
                _isLoading = value;
                // Fires on every set, even when the value does not change.
                LoadingChanged?.Invoke(_isLoading);
            }
        }

        /// <summary>
        /// Первичная загрузка или догрузка более ранних записей.
        /// </summary>
        public virtual async Task LoadMoreItemsAsync(CancellationToken ct)
        {
            // Given a 60 second loadInterval, after an empty page a call 30 seconds later does
            // nothing at all, not even a Reset.
            if (_lastEntireCollectionLoadDateTime == null || DateTime.Now - _lastEntireCollectionLoadDateTime > _loadInterval)
            {
                // The await sits outside the lock because C# forbids await inside a lock block,
                // and Count is read as the skip before the fetch starts.
                var sourceItems = await GetSourceItemsAsync(Count, _pageSize, ct);
                lock (_accessToCollectionLocker)
                {
                    if (sourceItems.Any())
                    {
                        foreach (var item in sourceItems)
                        {
                            // Add runs only when this search returns null, so an item Equal to a
                            // loaded one is not added twice.
                            var duplicate = Items.FirstOrDefault(t => t.Equals(item));
                            if (duplicate == null)
                                Add(item);
                        }
                    }
                    else
                    {
                        // Only an empty page starts the pause, so non-empty pages keep paging
                        // without delay.
                        _lastEntireCollectionLoadDateTime = DateTime.Now;
                    }
                }
                // Raised after every fetch, empty or not, so bound views rebuild.
                ForceRefresh();
            }
        }

        /// <summary>
        /// Обновление последних записей и вставка новых в начало списка.
        /// </summary>
        public virtual async Task<bool> UpdateAsync(CancellationToken ct)
        {
            try
            {
                IEnumerable<T> updatedItems;

                // При отсутствии изменений в списке достаточно обновить первый
                // элемент.
                if (Count != 0)
                    updatedItems = await GetSourceItemsAsync(0, Count, ct);
                else
                    updatedItems = await GetSourceItemsAsync(0, 1, ct);

                lock (_accessToCollectionLocker)
                {
                    var newItems = new List<T>();
                    foreach (var updatedItem in updatedItems)
                    {
                        // Matching relies on Equals, so the equality of T decides whether a row is
                        // updated or treated as new.
                        var replacedItem = this.FirstOrDefault(t => t.Equals(updatedItem));
                        if (replacedItem != null)
                        {
                            UpdateItem(replacedItem, updatedItem);
                        }
                        else
                        {
                            newItems.Add(updatedItem);
                        }
                    }
                    if (newItems.Any())
                    {
                        // Example: new items A, B become B, A, and inserting each at index 0
                        // leaves A, B on top in their source order.
                        newItems.Reverse();
                        foreach (T newItem in newItems)
                        {
                            // Items.Insert bypasses notifications, and the Reset below announces
                            // the inserts.
                            Items.Insert(0, newItem);
                        }
                    }
                }
                ForceRefresh();
            }
            catch (OperationCanceledException)
            {
                //CANCELED
            }
            // Reached after success and after cancellation; any other exception leaves the method
            // before this line.
            return true;
        }

        /// <summary>
        /// Вызывает обновление списка с анимацией (например, перезагрузка иконок)
        /// ВНИМАНИЕ: OnCollectionChanged.Reset(), будет происходить ре-заполнение.
        /// </summary>
        public void ForceRefresh()
        {
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }
    }
}
