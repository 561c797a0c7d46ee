/*
 * Observable list that fills itself page by page from a fetch delegate and merges fresher data
 * into what is already loaded. LoadMoreItemsAsync appends the page that starts at the current
 * Count. Update refetches the loaded range, passes matching items to the update delegate and puts
 * unseen ones on top. LoadFirstItemAsync puts the newest single item at the head. All three share
 * one semaphore, so fetches and list edits never overlap, and they report progress through
 * IsLoading and LoadingChanged. Errors other than cancellation go to the showError delegate rather
 * than to the caller.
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
    [Obsolete("Class is deprecated. You must use InfiniteScrollCollectionV2.")]
    public class InfiniteScrollCollection<T> : MvxObservableCollection<T>, IItemsLoader
    {
        /// <summary>
        /// Функция для получения записей.
        /// </summary>
        private readonly Func<int, int, CancellationToken, bool, Task<IEnumerable<T>>> _getSourceItemsAsyncFunc;
        /// <summary>
        /// Called with the item already in the list and its fresh copy whenever Update finds an
        /// Equal item.
        /// </summary>
        private readonly Action<T, T> _updateItemAction;
        private readonly Func<Exception, Task> _showError;
        private int _pageSize;
        private bool _isLoading;
        /// <summary>
        /// Set when a page comes back empty, after which LoadMoreItemsAsync makes no fetch until
        /// _updateInterval has passed.
        /// </summary>
        private DateTime? _lastUpdate;
        /// <summary>
        /// Fixed at 5 seconds in the constructor.
        /// </summary>
        private TimeSpan _updateInterval;

        public delegate void IsLoadingChanged(bool isLoading);

        public event IsLoadingChanged LoadingChanged;

        /// <summary>
        /// Raises a Replace notification only and leaves the list unchanged, so a bound view
        /// redraws the row holding oldItem.
        /// </summary>
        public void RefreshItem(T oldItem, T newItem)
        {
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Replace, newItem, oldItem));
        }

        /// <summary>
        /// Has one slot, so LoadMoreItemsAsync, LoadFirstItemAsync and Update run strictly one at a
        /// time.
        /// </summary>
        private readonly SemaphoreSlim _itemsSemaphore = new SemaphoreSlim(1, 1);

        public InfiniteScrollCollection(
            Func<int, int, CancellationToken, bool, Task<IEnumerable<T>>> getSourceItemsAsyncFunc,
            Action<T, T> updateItemAction,
            Func<Exception, Task> showError,
            int pageSize,
            IEnumerable<T> items = null
            )
        {
            _getSourceItemsAsyncFunc = getSourceItemsAsyncFunc;
            _updateItemAction = updateItemAction;
            _pageSize = pageSize;
            _isLoading = false;
            _showError = showError;
            _lastUpdate = null;
            _updateInterval = TimeSpan.FromSeconds(5);

            // Items is filled directly, so the starting items raise no CollectionChanged events.
            if (items != null)
            {
                foreach (T item in items)
                {
                    Items.Add(item);
                }
            }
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

        public async Task LoadMoreItemsAsync(CancellationToken ct = default(CancellationToken))
        {
            // IsLoading turns true before the semaphore wait, so it already reads true while the
            // call is queued behind another.
            IsLoading = true;
            await _itemsSemaphore.WaitAsync();
            try
            {
                // With the 5 second interval, after an empty page a call 3 seconds later skips
                // fetching, while a call 6 seconds later fetches again.
                if (_lastUpdate == null || DateTime.Now - _lastUpdate > _updateInterval)
                {
                    // Skip equals Count, so the page starts right after the loaded items; the
                    // fourth argument is true here and in LoadFirstItemAsync but false in Update.
                    var sourceItems = await _getSourceItemsAsyncFunc(Count, _pageSize, default(CancellationToken), true);
                    if (sourceItems.Any())
                    {
                        foreach (var item in sourceItems)
                        {
                            // Add runs only when this search returns null, so an item Equal to one
                            // already loaded is not added again; each Add raises its own change
                            // event.
                            var duplicate = Items.FirstOrDefault(t => t.Equals(item));

                            if (duplicate == null)
                                Add(item);
                        }
                    }
                    else
                    {
                        _lastUpdate = DateTime.Now;
                    }
                }
                IsLoading = false;
            }
            catch (Exception ex)
            {
                IsLoading = false;
                await _showError(ex);
            }
            finally
            {
                _itemsSemaphore.Release();
            }

        }

        /// <summary>
        /// Загрузить первую(новую) запись и вставить её в список. Применяется для
        /// сообщений.
        /// </summary>
        public async Task LoadFirstItemAsync()
        {
            IsLoading = true;
            await _itemsSemaphore.WaitAsync();
            try
            {
                // Asks for one item at offset 0 and puts it at index 0 through Insert.
                var sourceItems = await _getSourceItemsAsyncFunc(0, 1, default(CancellationToken), true);
                if (sourceItems.Any())
                {
                    Insert(0, sourceItems.First());
                }
                // The Reset that follows the insert makes bound views rebuild the whole list.
                ForceRefresh();
            }
            catch (Exception ex)
            {
                await _showError(ex);
            }
            finally
            {
                IsLoading = false;
                _itemsSemaphore.Release();
            }
        }

        /// <summary>
        /// Загрузка последних записей в список.
        /// </summary>
        public async Task<bool> Update(CancellationToken ct)
        {
            // Returns false without fetching while any load is under way; otherwise it returns
            // true, including after a caught error.
            if (IsLoading)
                return false;

            IsLoading = true;
            await _itemsSemaphore.WaitAsync();
            try
            {
                IEnumerable<T> updatedItems;
                // Refetches from offset 0 as many items as are loaded, so every loaded row can be
                // matched; on an empty list a single item is requested.
                if (Count != 0)
                    updatedItems = await _getSourceItemsAsyncFunc(0, Count, ct, false);
                else
                    updatedItems = await _getSourceItemsAsyncFunc(0, 1, ct, false);

                var itemsForInsert = new List<T>();
                foreach (var updatedItem in updatedItems)
                {
                    var replacedItem = this.FirstOrDefault(t => t.Equals(updatedItem));
                    if (replacedItem != null)
                    {
                        _updateItemAction(replacedItem, updatedItem);
                    }
                    else
                    {
                        itemsForInsert.Add(updatedItem);
                    }
                }
                if (itemsForInsert.Any())
                {
                    // Example: source order A, B is reversed to B, A, and each is then put at
                    // index 0, leaving A, B above the old items.
                    itemsForInsert.Reverse();
                    foreach (T itemForInsert in itemsForInsert)
                    {
                        // Items.Insert raises no events, so the Reset from ForceRefresh afterwards
                        // announces all the inserts at once.
                        Items.Insert(0, itemForInsert);
                    }
                }
                ForceRefresh();
            }
            catch (OperationCanceledException)
            {
                //CANCELED
            }
            catch (Exception ex)
            {
                await _showError(ex);
            }
            finally
            {
                IsLoading = false;
                _itemsSemaphore.Release();
            }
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
