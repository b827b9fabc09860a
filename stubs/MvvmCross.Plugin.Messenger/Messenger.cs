// Replacement of the MvvmCross.Plugin.Messenger package (not served here): delivers each published
// message to the subscribers of its type, on the publisher's thread, until their token is disposed.
using System;
using System.Collections.Generic;
using System.Linq;

namespace MvvmCross.Plugin.Messenger
{
    public abstract class MvxMessage
    {
        protected MvxMessage(object sender)
        {
            Sender = sender ?? throw new ArgumentNullException(nameof(sender));
        }

        public object Sender { get; }
    }

    public sealed class MvxSubscriptionToken : IDisposable
    {
        readonly Action _dispose;

        internal MvxSubscriptionToken(Guid id, Action dispose)
        {
            Id = id;
            _dispose = dispose;
        }

        public Guid Id { get; }

        public void Dispose() => _dispose();
    }

    public interface IMvxMessenger
    {
        MvxSubscriptionToken Subscribe<TMessage>(Action<TMessage> deliveryAction) where TMessage : MvxMessage;
        void Unsubscribe<TMessage>(MvxSubscriptionToken subscriptionId) where TMessage : MvxMessage;
        void Publish<TMessage>(TMessage message) where TMessage : MvxMessage;
    }

    public class MvxMessengerHub : IMvxMessenger
    {
        readonly Dictionary<Type, Dictionary<Guid, Action<object>>> _subscriptions = new Dictionary<Type, Dictionary<Guid, Action<object>>>();

        public MvxSubscriptionToken Subscribe<TMessage>(Action<TMessage> deliveryAction) where TMessage : MvxMessage
        {
            var id = Guid.NewGuid();
            lock (_subscriptions)
            {
                if (!_subscriptions.TryGetValue(typeof(TMessage), out var byId))
                    _subscriptions[typeof(TMessage)] = byId = new Dictionary<Guid, Action<object>>();
                // This stub holds each delivery action strongly and offers no choice of reference,
                // so the subscriber stays reachable and keeps receiving until its token is
                // disposed or Unsubscribe is called; MvvmCross by default holds the action weakly
                // and drops the subscription once the token is collected.
                byId[id] = message => deliveryAction((TMessage)message);
            }
            return new MvxSubscriptionToken(id, () => Remove(typeof(TMessage), id));
        }

        public void Unsubscribe<TMessage>(MvxSubscriptionToken subscriptionId) where TMessage : MvxMessage =>
            Remove(typeof(TMessage), subscriptionId.Id);

        public void Publish<TMessage>(TMessage message) where TMessage : MvxMessage
        {
            List<Action<object>> deliveries;
            lock (_subscriptions)
            {
                if (!_subscriptions.TryGetValue(message.GetType(), out var byId)) return;
                deliveries = byId.Values.ToList();
            }
            foreach (var deliver in deliveries) deliver(message);
        }

        void Remove(Type messageType, Guid id)
        {
            lock (_subscriptions)
                if (_subscriptions.TryGetValue(messageType, out var byId)) byId.Remove(id);
        }
    }
}
