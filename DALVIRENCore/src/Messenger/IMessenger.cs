/*
 * Type-keyed publish/subscribe. Subscribe returns a Subscription handle for the message type, and
 * UnSubscribe takes that same handle back.
 */
using System;

namespace DALVIREN.Core.Messenger
{
    public interface IMessenger
    {

        void Publish<TMessageType>(TMessageType message);
        

        Subscription<TMessageType> Subscribe<TMessageType>(Action<TMessageType> action);
        

        void UnSubscribe<TMessageType>(Subscription<TMessageType> subscription);
        

    }
}
