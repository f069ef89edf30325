using System;
using Java.Lang;

namespace DALVIREN.Droid.PlatformHelper
{
    public class AndroidPlatformRunnable : Java.Lang.Object, IRunnable
    {
        /// <summary>
        /// The action is weakly held, so if nothing else references it, Run may find it collected
        /// and do nothing.
        /// </summary>
        private readonly WeakReference<Action> actionRef;

        public AndroidPlatformRunnable(Action action)
        {
            actionRef = new WeakReference<Action>(action);
        }

        public void Run()
        {
            actionRef.TryGetTarget(out Action target);
            target?.Invoke();
        }
    }
}
