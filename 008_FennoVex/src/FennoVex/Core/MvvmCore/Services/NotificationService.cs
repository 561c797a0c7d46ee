/*
 * Queues notifications in secure storage under a single key and shows them one at a time through
 * registered presenters. HandleNotification and HandleNotifications append to the stored queue and
 * start ProcessQueue, which also runs on every LoginMessage. Under _queueLocker, ProcessQueue
 * takes and clears the whole stored queue, then awaits each presenter in turn. At the end it
 * writes back, ahead of anything queued in the meantime, the items that found no presenter. Before
 * authorization only a splash or PIN view model may present; after it, the most recently added
 * presenter does.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using FennoVex.Core.AL.Abstraction;
using FennoVex.Core.BLL.Abstraction;
using FennoVex.Core.BLL.Abstraction.Models;
using FennoVex.Core.BLL.Abstraction.Services;
using FennoVex.Core.MvvmCore.Messages;
using MvvmCross.Plugins.Messenger;

namespace FennoVex.Core.MvvmCore.Services
{
    public class NotificationService : BaseService, INotificationService
    {
        const string NOTIFICATIONS_KEY = "Notifications";

        private readonly IAuthorizationService _authService;
        private readonly ISecureStorageWrapper _storage;
        private readonly IUserService _userService;
        private readonly IBuildConfiguration _buildConfiguration;

        /// <summary>
        /// Presenters in registration order; once the user is authorized, the last one is chosen.
        /// </summary>
        private List<ICanShowNotification> _notificationPresenters;
        private object _queueLocker = new object();
        private object _presentersLocker = new object();
        private MvxSubscriptionToken _loginMessageToken;
        /// <summary>
        /// Set and cleared under _queueLocker so that at most one ProcessQueue pass drains the
        /// queue at a time. Any other call returns at once.
        /// </summary>
        private volatile bool _isQueueProcessing = false;
        /// <summary>
        /// Notifications that found no presenter; ProcessQueue merges them back into storage when
        /// its pass ends.
        /// </summary>
        private readonly List<Notification> _deferredNotifications = new List<Notification>();

        public NotificationService(IAuthorizationService authService, ISecureStorageWrapper storage, IUserService userService, IMvxMessenger mvxMessenger, IBuildConfiguration buildConfiguration)
            :base(mvxMessenger, buildConfiguration)
        {
            _authService = authService;
            _storage = storage;
            _userService = userService;
            _buildConfiguration = buildConfiguration ?? throw new ArgumentNullException(nameof(buildConfiguration));
            _notificationPresenters = new List<ICanShowNotification>();

            // Keeping the token in a field stops the subscription from being dropped when the
            // token would otherwise be collected.
            _loginMessageToken = _messenger.Subscribe<LoginMessage>(OnLogin);
        }

        /// <summary>
        /// A login may make more presenters eligible, so the stored notifications are tried again.
        /// </summary>
        private void OnLogin(LoginMessage obj)
        {
            ProcessQueue();
        }

        public Queue<Notification> GetQueue()
        {
            // A null result from storage becomes an empty queue. The stored list order is the
            // dequeue order.
            var queue = _storage.Get<List<Notification>>(NOTIFICATIONS_KEY);
            if (queue == null)
            {
                return new Queue<Notification>();
            }

            return new Queue<Notification>(queue);
        }

        public void SaveQueue(Queue<Notification> queue)
        {
            // Copies the queue in dequeue order into a List for storage.
            _storage.Set<List<Notification>>(NOTIFICATIONS_KEY, new List<Notification>(queue));
        }

        public void AddNotificationPresenter(ICanShowNotification presenter)
        {
            lock (_presentersLocker)
            {
                _notificationPresenters.Add(presenter);
            }
        }

        public void HandleNotification(Notification notification)
        {
            // Storing first means the item is not lost if a pass is already running; that pass
            // finds it in its final check.
            QueueNotification(notification);
            // The returned task is not awaited, so this returns before the notification is shown.
            ProcessQueue();
        }

        private async Task ProcessQueue()
        {
            Queue<Notification> notifications;
            lock (_queueLocker)
            {
                // Another pass is running. The item just queued stays in storage, and that pass's
                // final check triggers another pass.
                if (_isQueueProcessing)
                    return;

                _isQueueProcessing = true;

                // The queue is taken and storage is cleared while the lock is held, so items added
                // during the pass land in a fresh stored queue.
                notifications = GetQueue();
                SaveQueue(new Queue<Notification>());

                if (notifications == null || !notifications.Any())
                {
                    // The flag must be released here because the end-of-pass block below is not
                    // reached.
                    _isQueueProcessing = false;
                    return;
                }
            }

            while (notifications.Count > 0)
            {
                var notification = notifications.Dequeue();
                // Notifications are shown one at a time, each awaiting its presenter. Ones with no
                // presenter are kept and returned to storage after this pass.
                await ShowNotification(notification);
            }

            bool hasNew;
            lock (_queueLocker)
            {
                var stored = GetQueue();
                // hasNew counts only items queued during the pass, and it is read before deferred
                // items are merged. Deferred items alone therefore start no new pass; they wait
                // for the next login or handled notification.
                hasNew = stored.Any();
                if (_deferredNotifications.Any())
                {
                    // Deferred items go first. For example, deferred [A] and stored [B, C] are
                    // saved as [A, B, C].
                    SaveQueue(new Queue<Notification>(_deferredNotifications.Concat(stored)));
                    _deferredNotifications.Clear();
                }
                _isQueueProcessing = false;
            }

            // Sometimes during the queue processing many notifications can be added.
            // Check for this case and process notifications one more time.
            if (hasNew)
                ProcessQueue();
        }

        /// <summary>
        /// Appends all items with a single lock and a single storage write, then starts one pass.
        /// </summary>
        public void HandleNotifications(List<Notification> notifications)
        {
            QueueNotifications(notifications);
            ProcessQueue();
        }

        /// <summary>
        /// The presenter is chosen under _presentersLocker but awaited outside it, so presenters
        /// can be added or removed while one is showing.
        /// </summary>
        protected async Task ShowNotification(Notification notification)
        {
            ICanShowNotification presenter = null;
            lock (_presentersLocker)
            {
                if (!_authService.IsAuthorized)
                {
                    // Before authorization, the first registered presenter that is a splash or PIN
                    // view model is used.
                    presenter = _notificationPresenters.Where(x => x is SplashScreenViewModel
                                                         || x is PinViewModel)
                                                  .FirstOrDefault();
                }
                else
                {
                    presenter = _notificationPresenters.LastOrDefault();
                }
            }

            if (presenter != null)
            {
                await presenter.ShowNotification(notification);
            }
            else
            {
                // With no eligible presenter, the item is parked for ProcessQueue to store again
                // when the current or next pass ends.
                lock (_queueLocker)
                {
                    _deferredNotifications.Add(notification);
                }
            }
        }

        /// <summary>
        /// Reads, modifies and writes the stored queue under _queueLocker, so neither concurrent
        /// enqueues nor the take-and-clear in ProcessQueue can lose items.
        /// </summary>
        protected void QueueNotification(Notification notification)
        {
            lock (_queueLocker)
            {
                var queue = GetQueue();
                queue.Enqueue(notification);
                SaveQueue(queue);
            }
        }

        protected void QueueNotifications(List<Notification> notifications)
        {
            lock (_queueLocker)
            {
                var queue = GetQueue();
                foreach (var notification in notifications)
                {
                    queue.Enqueue(notification);
                }
                SaveQueue(queue);
            }
        }

        public void RemoveNotificationPresenter(ICanShowNotification presenter)
        {
            lock (_presentersLocker)
            {
                _notificationPresenters.Remove(presenter);
            }
        }

        /// <summary>
        /// Removes only the first splash presenter; after that, unauthorized notifications can go
        /// only to a PIN presenter.
        /// </summary>
        public void RemoveSplashFromPresenters()
        {
            lock (_presentersLocker)
            {
                var presenter = _notificationPresenters.Where(x => x is SplashScreenViewModel).FirstOrDefault();

                if (presenter != null)
                {
                    _notificationPresenters.Remove(presenter);
                }
            }
        }
    }
}
