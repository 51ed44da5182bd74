// Stand-in for MvvmCross (MvvmCross.Plugin.Messenger): delivers each published message to its subscribers on the publishing thread.
using System;
using System.Collections.Generic;
using System.Linq;

namespace MvvmCross.Plugin.Messenger
{
    public abstract class MvxMessage
    {
        protected MvxMessage(object sender)
        {
            Sender = sender;
        }

        public object Sender { get; }
    }

    public class MvxSubscriptionToken
    {
    }

    public interface IMvxMessenger
    {
        /// <summary>
        /// The subscription lasts until Unsubscribe is called with the returned token.
        /// </summary>
        MvxSubscriptionToken Subscribe<TMessage>(Action<TMessage> deliveryAction) where TMessage : MvxMessage;

        void Unsubscribe<TMessage>(MvxSubscriptionToken token) where TMessage : MvxMessage;

        /// <summary>
        /// Delivers the message to the subscribers of its type, unless excludeSubscribers is true.
        /// </summary>
        void Publish(MvxMessage message, bool excludeSubscribers = false);
    }

    public class MvxMessengerHub : IMvxMessenger
    {
        private readonly Dictionary<Type, Dictionary<MvxSubscriptionToken, Action<MvxMessage>>> _subscriptions =
            new Dictionary<Type, Dictionary<MvxSubscriptionToken, Action<MvxMessage>>>();

        public MvxSubscriptionToken Subscribe<TMessage>(Action<TMessage> deliveryAction) where TMessage : MvxMessage
        {
            var token = new MvxSubscriptionToken();
            lock (_subscriptions)
            {
                if (!_subscriptions.TryGetValue(typeof(TMessage), out var subscribers))
                    _subscriptions[typeof(TMessage)] = subscribers = new Dictionary<MvxSubscriptionToken, Action<MvxMessage>>();
                subscribers[token] = message => deliveryAction((TMessage)message);
            }
            return token;
        }

        public void Unsubscribe<TMessage>(MvxSubscriptionToken token) where TMessage : MvxMessage
        {
            lock (_subscriptions)
            {
                if (_subscriptions.TryGetValue(typeof(TMessage), out var subscribers))
                    subscribers.Remove(token);
            }
        }

        public void Publish(MvxMessage message, bool excludeSubscribers = false)
        {
            if (excludeSubscribers)
                return;

            List<Action<MvxMessage>> deliveries;
            lock (_subscriptions)
            {
                if (!_subscriptions.TryGetValue(message.GetType(), out var subscribers))
                    return;
                deliveries = subscribers.Values.ToList();
            }

            foreach (var deliver in deliveries)
                deliver(message);
        }
    }
}
