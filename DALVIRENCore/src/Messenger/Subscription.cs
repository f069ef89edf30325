using System;

namespace DALVIREN.Core.Messenger
{
    /// <summary>
    /// One subscriber's handler for messages of type TMessageType.
    /// </summary>
    public class Subscription<TMessageType>
    {
        public Action<TMessageType> Action { get; }

        public Subscription(Action<TMessageType> action)
        {
            Action = action;
        }
    }
}
