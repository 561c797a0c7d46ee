// Stands in for MvvmCross 5's Messenger plugin (MvvmCross.Plugins.Messenger).
using System;
using System.Collections.Generic;
using System.Linq;
using MvvmCross.Platform;
using MvvmCross.Platform.Core;
using MvvmCross.Platform.Plugins;

namespace MvvmCross.Plugins.Messenger
{
    /// <summary>Base of messages sent through the messenger.</summary>
    public abstract class MvxMessage
    {
        /// <summary>A message from <paramref name="sender"/>.</summary>
        protected MvxMessage(object sender)
        {
            Sender = sender;
        }

        /// <summary>Who sent the message.</summary>
        public object Sender { get; }
    }

    /// <summary>Identifies a subscription; disposing it unsubscribes.</summary>
    public sealed class MvxSubscriptionToken : IDisposable
    {
        private Action _unsubscribe;

        /// <summary>A token for subscription <paramref name="id"/>.</summary>
        public MvxSubscriptionToken(Guid id, Action unsubscribe)
        {
            Id = id;
            _unsubscribe = unsubscribe;
        }

        /// <summary>The subscription's id.</summary>
        public Guid Id { get; }

        /// <summary>Ends the subscription.</summary>
        public void Dispose()
        {
            _unsubscribe?.Invoke();
            _unsubscribe = null;
        }
    }

    /// <summary>Publish/subscribe between view models and services.</summary>
    public interface IMvxMessenger
    {
        /// <summary>Delivers each published <typeparamref name="TMessage"/> on the publisher's thread.</summary>
        MvxSubscriptionToken Subscribe<TMessage>(Action<TMessage> deliveryAction)
            where TMessage : MvxMessage;

        /// <summary>Delivers each published <typeparamref name="TMessage"/> through the main-thread dispatcher.</summary>
        MvxSubscriptionToken SubscribeOnMainThread<TMessage>(Action<TMessage> deliveryAction)
            where TMessage : MvxMessage;

        /// <summary>Ends a subscription.</summary>
        void Unsubscribe<TMessage>(MvxSubscriptionToken token)
            where TMessage : MvxMessage;

        /// <summary>Delivers <paramref name="message"/> to the subscribers of <typeparamref name="TMessage"/>.</summary>
        void Publish<TMessage>(TMessage message)
            where TMessage : MvxMessage;
    }

    /// <summary>
    /// The messenger. Subscriptions hold their actions strongly until unsubscribed; delivery
    /// follows subscription order and goes to subscribers of the exact published type.
    /// Main-thread subscriptions go through the registered <see cref="IMvxMainThreadDispatcher"/>,
    /// or run directly when none is registered.
    /// </summary>
    public class MvxMessengerHub : IMvxMessenger
    {
        private readonly object _lock = new object();
        private readonly Dictionary<Type, List<KeyValuePair<Guid, Action<object>>>> _subscriptions =
            new Dictionary<Type, List<KeyValuePair<Guid, Action<object>>>>();

        /// <inheritdoc />
        public MvxSubscriptionToken Subscribe<TMessage>(Action<TMessage> deliveryAction)
            where TMessage : MvxMessage
        {
            return Add(typeof(TMessage), message => deliveryAction((TMessage)message));
        }

        /// <inheritdoc />
        public MvxSubscriptionToken SubscribeOnMainThread<TMessage>(Action<TMessage> deliveryAction)
            where TMessage : MvxMessage
        {
            return Add(typeof(TMessage), message =>
            {
                if (Mvx.TryResolve<IMvxMainThreadDispatcher>(out var dispatcher))
                {
                    dispatcher.RequestMainThreadAction(() => deliveryAction((TMessage)message));
                }
                else
                {
                    deliveryAction((TMessage)message);
                }
            });
        }

        /// <inheritdoc />
        public void Unsubscribe<TMessage>(MvxSubscriptionToken token)
            where TMessage : MvxMessage
        {
            if (token != null)
            {
                Remove(typeof(TMessage), token.Id);
            }
        }

        /// <inheritdoc />
        public void Publish<TMessage>(TMessage message)
            where TMessage : MvxMessage
        {
            Action<object>[] actions;
            lock (_lock)
            {
                actions = _subscriptions.TryGetValue(typeof(TMessage), out var list)
                    ? list.Select(s => s.Value).ToArray()
                    : new Action<object>[0];
            }

            foreach (var action in actions)
            {
                action(message);
            }
        }

        private MvxSubscriptionToken Add(Type messageType, Action<object> action)
        {
            var id = Guid.NewGuid();
            lock (_lock)
            {
                if (!_subscriptions.TryGetValue(messageType, out var list))
                {
                    _subscriptions[messageType] = list = new List<KeyValuePair<Guid, Action<object>>>();
                }

                list.Add(new KeyValuePair<Guid, Action<object>>(id, action));
            }

            return new MvxSubscriptionToken(id, () => Remove(messageType, id));
        }

        private void Remove(Type messageType, Guid id)
        {
            lock (_lock)
            {
                if (_subscriptions.TryGetValue(messageType, out var list))
                {
                    list.RemoveAll(s => s.Key == id);
                }
            }
        }
    }

    /// <summary>The Messenger plugin: registers an <see cref="MvxMessengerHub"/> as <see cref="IMvxMessenger"/>.</summary>
    public class PluginLoader : IMvxPluginLoader
    {
        /// <inheritdoc />
        public void EnsureLoaded()
        {
            Mvx.RegisterSingleton<IMvxMessenger>(new MvxMessengerHub());
        }
    }
}
