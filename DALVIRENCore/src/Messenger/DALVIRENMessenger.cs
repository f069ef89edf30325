/*
 * Subscriptions are filed under the exact type argument used, and each list holds
 * Subscription<TMessageType> objects stored as object. Subscribe returns the handle that
 * UnSubscribe later needs. Publish copies the list inside the lock and calls the handlers outside
 * it, so a handler can subscribe or unsubscribe without changing the list being walked. Because
 * the key is typeof(TMessageType), a message published as a derived type does not reach
 * subscribers of its base type.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace DALVIREN.Core.Messenger
{
    /// <summary>
    /// The app's one messenger: Publish delivers the message to every subscription of its type
    /// in the order they were made.
    /// </summary>
    public class DALVIRENMessenger : IMessenger
    {
        static readonly DALVIRENMessenger instance = new DALVIRENMessenger();
        readonly Dictionary<Type, List<object>> subscriptions = new Dictionary<Type, List<object>>();

        private DALVIRENMessenger()
        {
        }

        public static DALVIRENMessenger GetInstance()
        {
            return instance;
        }

        public void Publish<TMessageType>(TMessageType message)
        {
            List<Subscription<TMessageType>> current;
            lock (subscriptions)
            {
                if (!subscriptions.TryGetValue(typeof(TMessageType), out var list))
                {
                    return;
                }
                // The cast succeeds because each list holds only Subscription objects that
                // Subscribe created for that same key type.
                current = list.Cast<Subscription<TMessageType>>().ToList();
            }
            foreach (var subscription in current)
            {
                // A null action is skipped. An exception in one handler stops the remaining
                // handlers and propagates to the caller of Publish.
                subscription.Action?.Invoke(message);
            }
        }

        /// <summary>
        /// For messages that carry nothing: publishes a new TMessageType.
        /// </summary>
        public void Publish<TMessageType>() where TMessageType : new()
        {
            // The type needs a parameterless constructor; every subscriber receives the same new
            // instance.
            Publish(new TMessageType());
        }

        public Subscription<TMessageType> Subscribe<TMessageType>(Action<TMessageType> action)
        {
            var subscription = new Subscription<TMessageType>(action);
            lock (subscriptions)
            {
                if (!subscriptions.TryGetValue(typeof(TMessageType), out var list))
                {
                    list = new List<object>();
                    subscriptions[typeof(TMessageType)] = list;
                }
                // Subscribing the same action twice creates two handles, and the action then runs
                // twice per message.
                list.Add(subscription);
            }
            return subscription;
        }

        public void UnSubscribe<TMessageType>(Subscription<TMessageType> subscription)
        {
            lock (subscriptions)
            {
                // A null handle or a type with no subscriptions does nothing. An emptied list
                // stays in the dictionary.
                if (subscription != null && subscriptions.TryGetValue(typeof(TMessageType), out var list))
                {
                    // Remove matches by reference, since Subscription does not override Equals, so
                    // only the handle that Subscribe returned will work.
                    list.Remove(subscription);
                }
            }
        }
    }
}
